// Stand-in for SharePoint's web part pages, which no registry serves (see the README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.SharePoint.WebPartPages
{
    /// <summary>
    /// The web parts of a Page element of the farm file, and the connections between them.
    /// </summary>
    public class SPLimitedWebPartManager : IDisposable
    {
        private static readonly XNamespace dwp = "http://schemas.microsoft.com/WebPart/v2";
        private XElement page;
        private SPWeb web;
        /// <summary>
        /// The definitions that ImportWebPart read, for AddWebPart without a zone.
        /// </summary>
        private Dictionary<WebPart, XElement> imported = new Dictionary<WebPart, XElement>();

        internal SPLimitedWebPartManager(XElement page, SPWeb web)
        {
            this.page = page;
            this.web = web;
        }

        /// <summary>
        /// The manager's own web object, which its caller releases.
        /// </summary>
        public SPWeb Web
        {
            get { return this.web; }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Each part is created from its Type, with its Title and ID.
        /// </summary>
        public List<WebPart> WebParts
        {
            get
            {
                List<WebPart> webParts = new List<WebPart>();
                foreach (XElement element in this.page.Elements("WebPart"))
                {
                    WebPart webPart = (WebPart)Activator.CreateInstance(Type.GetType((string)element.Attribute("Type"), true));
                    webPart.ID = (string)element.Attribute("ID");
                    webPart.Title = (string)element.Attribute("Title");
                    webParts.Add(webPart);
                }
                return webParts;
            }
        }

        /// <summary>
        /// Reads a .dwp file. When its type can't be loaded, gives null and a message.
        /// </summary>
        public WebPart ImportWebPart(XmlReader reader, out string errorMessage)
        {
            XElement definition = XElement.Load(reader);
            string typeName = string.Format("{0}, {1}", (string)definition.Element(dwp + "TypeName"), (string)definition.Element(dwp + "Assembly"));
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                errorMessage = string.Format("Cannot import this Web Part: the type {0} could not be loaded.", typeName);
                return null;
            }
            WebPart webPart = (WebPart)Activator.CreateInstance(type);
            webPart.Title = (string)definition.Element(dwp + "Title");
            this.imported[webPart] = definition;
            errorMessage = null;
            return webPart;
        }

        /// <summary>
        /// A null zoneId places the part by the ZoneID and PartOrder that the import read.
        /// </summary>
        public void AddWebPart(WebPart webPart, string zoneId, int zoneIndex)
        {
            if (zoneId == null)
            {
                zoneId = (string)this.imported[webPart].Element(dwp + "ZoneID");
                zoneIndex = (int)this.imported[webPart].Element(dwp + "PartOrder");
            }
            Type type = webPart.GetType();
            webPart.ID = "g_" + Guid.NewGuid().ToString().Replace('-', '_');
            this.page.Add(new XElement("WebPart",
                new XAttribute("ID", webPart.ID),
                new XAttribute("Title", webPart.Title),
                new XAttribute("Type", string.Format("{0}, {1}", type.FullName, type.Assembly.GetName().Name)),
                new XAttribute("ZoneID", zoneId),
                new XAttribute("ZoneIndex", zoneIndex)));
            Farm.Save();
        }

        public void DeleteWebPart(WebPart webPart)
        {
            this.page.Elements("WebPart").First(e => (string)e.Attribute("ID") == webPart.ID).Remove();
            Farm.Save();
        }

        /// <summary>
        /// One point for each method of the part marked [ConnectionProvider].
        /// </summary>
        public ProviderConnectionPointCollection GetProviderConnectionPoints(WebPart webPart)
        {
            ProviderConnectionPointCollection points = new ProviderConnectionPointCollection();
            foreach (MethodInfo method in webPart.GetType().GetMethods())
            {
                foreach (ConnectionProviderAttribute provider in method.GetCustomAttributes(typeof(ConnectionProviderAttribute), true))
                {
                    points.Add(new ProviderConnectionPoint(method, method.ReturnType, webPart.GetType(), provider.DisplayName, provider.ID, false));
                }
            }
            return points;
        }

        /// <summary>
        /// One point for each method of the part marked [ConnectionConsumer].
        /// </summary>
        public ConsumerConnectionPointCollection GetConsumerConnectionPoints(WebPart webPart)
        {
            ConsumerConnectionPointCollection points = new ConsumerConnectionPointCollection();
            foreach (MethodInfo method in webPart.GetType().GetMethods())
            {
                foreach (ConnectionConsumerAttribute consumer in method.GetCustomAttributes(typeof(ConnectionConsumerAttribute), true))
                {
                    points.Add(new ConsumerConnectionPoint(method, method.GetParameters()[0].ParameterType, webPart.GetType(), consumer.DisplayName, consumer.ID, false));
                }
            }
            return points;
        }

        /// <summary>
        /// Records a Connection element on the page.
        /// </summary>
        public SPWebPartConnection SPConnectWebParts(WebPart provider, ProviderConnectionPoint providerConnectionPoint, WebPart consumer, ConsumerConnectionPoint consumerConnectionPoint)
        {
            this.page.Add(new XElement("Connection",
                new XAttribute("ProviderID", provider.ID),
                new XAttribute("ProviderConnectionPointID", providerConnectionPoint.ID),
                new XAttribute("ConsumerID", consumer.ID),
                new XAttribute("ConsumerConnectionPointID", consumerConnectionPoint.ID)));
            Farm.Save();
            return new SPWebPartConnection();
        }
    }

    public class SPWebPartConnection
    {
    }
}
