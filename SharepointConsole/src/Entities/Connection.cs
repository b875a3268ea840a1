using System;
using System.Linq;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Entities
{
    /// <summary>
    /// Holds the site collection and web picked by the connect command; both stay null until a
    /// connection is made.
    /// </summary>
    public sealed class Connection
    {
        private SPSite site = null;
        /// <summary>
        /// Site collection to use (from connect command).
        /// </summary>
        public SPSite Site
        {
            get { return this.site; }
            set { this.site = value; }
        }

        private SPWeb web = null;
        /// <summary>
        /// Site web to use (from connect command).
        /// </summary>
        public SPWeb Web
        {
            get { return this.web; }
            set { this.web = value; }
        }
    }
}
