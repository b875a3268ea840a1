// Stand-in for SharePoint's server object model, which no registry serves (see the README).
using System;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPList
    {
        private XElement element;

        internal SPList(XElement element)
        {
            this.element = element;
        }

        public SPViewCollection Views
        {
            get { throw new NotImplementedException(); }
        }

        public SPContentTypeCollection ContentTypes
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class SPViewCollection
    {
        public SPView this[string strViewName]
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class SPView
    {
        public bool DefaultView { get; set; }

        public void Update()
        {
            throw new NotImplementedException();
        }
    }

    public class SPContentTypeCollection
    {
        public SPContentType this[string name]
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class SPContentType
    {
        public string DisplayFormUrl { get; set; }
        public string EditFormUrl { get; set; }
        public string NewFormUrl { get; set; }

        public void Update()
        {
            throw new NotImplementedException();
        }
    }
}
