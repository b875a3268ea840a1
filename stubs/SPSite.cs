// Stand-in for SharePoint's server object model, which no registry serves (see the README).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// A Site element of the farm file, opened from any URL inside it.
    /// </summary>
    public class SPSite : IDisposable
    {
        private XElement element;
        private string requestUrl;

        /// <summary>
        /// Opens the site whose Url is the longest prefix of the given URL.
        /// </summary>
        public SPSite(string requestUrl)
        {
            this.element = Farm.Root.Elements("Site")
                .Where(s => Farm.IsUnder(requestUrl, (string)s.Attribute("Url")))
                .OrderByDescending(s => ((string)s.Attribute("Url")).Length)
                .FirstOrDefault();
            if (this.element == null)
            {
                throw new FileNotFoundException(string.Format("The site {0} could not be found.", requestUrl));
            }
            this.requestUrl = requestUrl;
        }

        public Guid ID
        {
            get { return (Guid)this.element.Attribute("ID"); }
        }

        public string Url
        {
            get { return (string)this.element.Attribute("Url"); }
        }

        internal XElement Element
        {
            get { return this.element; }
        }

        /// <summary>
        /// Opens the deepest web whose Url is a prefix of the URL the site was opened with.
        /// </summary>
        public SPWeb OpenWeb()
        {
            XElement web = this.element.Descendants("Web")
                .Where(w => Farm.IsUnder(this.requestUrl, (string)w.Attribute("Url")))
                .OrderByDescending(w => ((string)w.Attribute("Url")).Length)
                .First();
            return new SPWeb(this, web);
        }

        /// <summary>
        /// Opens the web at an absolute URL, or at one relative to the site. A URL that names no
        /// web gives a web that does not exist.
        /// </summary>
        public SPWeb OpenWeb(string strUrl)
        {
            string url = strUrl.Contains("://") ? strUrl : this.Url.TrimEnd('/') + "/" + strUrl.TrimStart('/');
            XElement web = this.element.Descendants("Web")
                .FirstOrDefault(w => string.Equals(((string)w.Attribute("Url")).TrimEnd('/'), url.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
            return new SPWeb(this, web);
        }

        /// <summary>
        /// Nothing is held open: the farm file is read once and saved on each change.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
