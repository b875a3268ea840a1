// Stand-in for SharePoint's web part pages, which no registry serves (see the README).
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.SharePoint.WebPartPages
{
    public class SPLimitedWebPartManager
    {
        private XElement page;

        internal SPLimitedWebPartManager(XElement page)
        {
            this.page = page;
        }

        public List<WebPart> WebParts
        {
            get { throw new NotImplementedException(); }
        }

        public WebPart ImportWebPart(XmlReader reader, out string errorMessage)
        {
            throw new NotImplementedException();
        }

        public void AddWebPart(WebPart webPart, string zoneId, int zoneIndex)
        {
            throw new NotImplementedException();
        }

        public void DeleteWebPart(WebPart webPart)
        {
            throw new NotImplementedException();
        }

        public ProviderConnectionPointCollection GetProviderConnectionPoints(WebPart webPart)
        {
            throw new NotImplementedException();
        }

        public ConsumerConnectionPointCollection GetConsumerConnectionPoints(WebPart webPart)
        {
            throw new NotImplementedException();
        }

        public SPWebPartConnection SPConnectWebParts(WebPart provider, ProviderConnectionPoint providerConnectionPoint, WebPart consumer, ConsumerConnectionPoint consumerConnectionPoint)
        {
            throw new NotImplementedException();
        }
    }

    public class SPWebPartConnection
    {
    }
}
