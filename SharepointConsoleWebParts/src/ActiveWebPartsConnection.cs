/*
 * Connects two web parts already on a page by title. It opens the page's shared-scope web part
 * manager and finds the consumer and provider through SharepointHelper. It then links the
 * provider's first connection point to the consumer's first one. Bad syntax and missing parts come
 * back as message strings, and the manager and its web are disposed once the manager was obtained.
 */
using System;
using Sharepoint.Console.Commands;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI.WebControls.WebParts;

namespace Sharepoint.Console.WebParts
{
    class ActiveWebPartsConnection : RecursiveBaseCommande
    {
        public override string ShortHelp
        {
            get { return "Active connection between two web parts"; }
        }

        public override string LongHelp
        {
            get { return "Active the predefined  the connection between two web part.The connection must be defined into the xml definition file of the web parts."; }
        }

        public override string Syntax
        {
            get { return "ConnectWebPart 'PageUrl' 'ConsumerWebParTitel' 'ProviderWebPartTitel'"; }
        }

        public override string Execute(string[] args)
        {
            // args[0] is not read, so a page URL plus two titles gives Length 4.
            if (args.Length != 4) return String.Format("Invalide syntax. Use {0}", Syntax);

            // Arguments
            string page = args[1];
            string webPartConsumerTitle = args[2];
            string webPartProviderTitle = args[3];

            SPLimitedWebPartManager wpm = null;
            WebPart webPartProvider = null;
            WebPart webPartConsumer = null;

            // Connect wpm
            try
            {
                wpm = SharepointConnection.Web.GetLimitedWebPartManager(page, PersonalizationScope.Shared);
                SharepointHelper sp = new SharepointHelper();
                webPartConsumer = sp.GetWebPart(wpm, webPartConsumerTitle);
                webPartProvider = sp.GetWebPart(wpm, webPartProviderTitle);

                // Both lookups run before this check, so when both parts are missing only the
                // consumer's title is reported.
                if (webPartConsumer != null && webPartProvider != null)
                {
                    ProviderConnectionPointCollection pcc = wpm.GetProviderConnectionPoints(webPartProvider);

                    ConsumerConnectionPointCollection ccc = wpm.GetConsumerConnectionPoints(webPartConsumer);

                    // Only index 0 of each collection is used, so a part with several connection
                    // points is wired through its first one. An empty collection makes the indexer
                    // throw, and that exception passes through the catch below.
                    wpm.SPConnectWebParts(webPartProvider, pcc[0],webPartConsumer,ccc[0]);

                    return "Webparts connected";
                }
                else
                {
                    if (webPartConsumer == null)
                    {
                        return String.Format("Webpart {0} not found", webPartConsumerTitle);
                        }
                    else
                    {
                        return String.Format("Webpart {0} not found", webPartProviderTitle);

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // This runs after every return above. wpm is null only if GetLimitedWebPartManager
                // failed, and then there is nothing to release.
                if (wpm != null)
                {
                    wpm.Web.Dispose();
                    wpm.Dispose();
                }
            }
        }


    }
}
