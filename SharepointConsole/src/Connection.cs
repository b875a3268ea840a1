/*
 * Holds the SPSite and SPWeb a command works on. Program keeps one shared instance and builds a
 * short-lived one for each subweb during Recursive.
 */
using System;
using Microsoft.SharePoint;

namespace Sharepoint.Console
{
    public sealed class Connection
    {
        private SPSite site;
        private SPWeb web;

        public SPSite Site
        {
            get
            {
                return this.site;
            }
            set
            {
                this.site = value;
            }
        }

        public SPWeb Web
        {
            get { return this.web; }
            set { this.web = value; }
        }
    }
}
