// Stand-in for SharePoint's server object model, which no registry serves (see the README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Microsoft.SharePoint.WebPartPages;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// A Web element of the farm file. Its subwebs are the Web elements nested in it.
    /// </summary>
    public class SPWeb : IDisposable
    {
        private SPSite site;
        private XElement element;

        internal SPWeb(SPSite site, XElement element)
        {
            this.site = site;
            this.element = element;
        }

        public bool Exists
        {
            get { return this.element != null; }
        }

        public Guid ID
        {
            get { return (Guid)this.element.Attribute("ID"); }
        }

        public string Url
        {
            get { return (string)this.element.Attribute("Url"); }
        }

        public SPSite Site
        {
            get { return this.site; }
        }

        public List<SPWeb> GetSubwebsForCurrentUser()
        {
            return this.element.Elements("Web").Select(w => new SPWeb(this.site, w)).ToList();
        }

        /// <summary>
        /// Finds the list whose web Url + "/" + list Url equals the given URL.
        /// </summary>
        public SPList GetList(string strUrl)
        {
            XElement list = this.element.Elements("List")
                .FirstOrDefault(l => string.Equals(this.Url + "/" + (string)l.Attribute("Url"), strUrl, StringComparison.OrdinalIgnoreCase));
            if (list == null)
            {
                throw new FileNotFoundException(string.Format("The list {0} could not be found.", strUrl));
            }
            return new SPList(list);
        }

        /// <summary>
        /// Finds the page whose Url is relative to this web.
        /// </summary>
        public SPLimitedWebPartManager GetLimitedWebPartManager(string pageUrl, PersonalizationScope scope)
        {
            XElement page = this.element.Elements("Page").FirstOrDefault(p => Farm.Is(p, "Url", pageUrl));
            if (page == null)
            {
                throw new FileNotFoundException(string.Format("The page {0} could not be found.", pageUrl));
            }
            return new SPLimitedWebPartManager(page, new SPWeb(this.site, this.element));
        }

        public void Dispose()
        {
        }
    }
}
