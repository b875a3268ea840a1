// Stand-in for SharePoint's server object model, which no registry serves (see the README).
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// A List element of the farm file, with its View and ContentType elements.
    /// </summary>
    public class SPList
    {
        private XElement element;

        internal SPList(XElement element)
        {
            this.element = element;
        }

        public SPViewCollection Views
        {
            get { return new SPViewCollection(this.element); }
        }

        public SPContentTypeCollection ContentTypes
        {
            get { return new SPContentTypeCollection(this.element); }
        }
    }

    public class SPViewCollection
    {
        private XElement list;

        internal SPViewCollection(XElement list)
        {
            this.list = list;
        }

        /// <summary>
        /// Throws ArgumentException for an unknown name.
        /// </summary>
        public SPView this[string strViewName]
        {
            get
            {
                XElement view = this.list.Elements("View").FirstOrDefault(v => Farm.Is(v, "Name", strViewName));
                if (view == null)
                {
                    throw new ArgumentException();
                }
                return new SPView(view);
            }
        }
    }

    public class SPView
    {
        private XElement element;

        internal SPView(XElement element)
        {
            this.element = element;
        }

        public bool DefaultView
        {
            get { return (bool)this.element.Attribute("DefaultView"); }
            set { this.element.SetAttributeValue("DefaultView", value); }
        }

        /// <summary>
        /// A default view is the list's only one: the other views lose the flag.
        /// </summary>
        public void Update()
        {
            if (this.DefaultView)
            {
                foreach (XElement view in this.element.Parent.Elements("View"))
                {
                    if (view != this.element)
                    {
                        view.SetAttributeValue("DefaultView", false);
                    }
                }
            }
            Farm.Save();
        }
    }

    public class SPContentTypeCollection
    {
        private XElement list;

        internal SPContentTypeCollection(XElement list)
        {
            this.list = list;
        }

        /// <summary>
        /// Null for an unknown name. Each lookup reaches the same stored content type.
        /// </summary>
        public SPContentType this[string name]
        {
            get
            {
                XElement contentType = this.list.Elements("ContentType").FirstOrDefault(c => Farm.Is(c, "Name", name));
                return contentType == null ? null : new SPContentType(contentType);
            }
        }
    }

    public class SPContentType
    {
        private XElement element;

        internal SPContentType(XElement element)
        {
            this.element = element;
        }

        public string DisplayFormUrl
        {
            set { this.element.SetAttributeValue("DisplayFormUrl", value); }
        }

        public string EditFormUrl
        {
            set { this.element.SetAttributeValue("EditFormUrl", value); }
        }

        public string NewFormUrl
        {
            set { this.element.SetAttributeValue("NewFormUrl", value); }
        }

        public void Update()
        {
            Farm.Save();
        }
    }
}
