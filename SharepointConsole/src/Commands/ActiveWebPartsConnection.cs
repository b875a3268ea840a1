using System;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.WebPartPages;

namespace Sharepoint.Console.Commands
{
    class ActiveWebPartsConnection : RecursiveBaseCommande
    {
        /// <summary>
        /// Connects two web parts on a page.
        /// </summary>
        public override string Execute(string[] args)
        {
            #region validity test
            //test arguments number
            if (args.Length != 4)
            {
                return "Invalid number of parameters. Syntax: ActiveWebPartsConnection [PageUrl] [ConsumerWebParTitel] [ProviderWebPartTitel]";
            }
            #endregion

            //INIT VAR
            string PageUrl = args[1];
            // The first web part given is the consumer, the second the provider.
            string ConsumerWebPartTitel = args[2];
            string ProviderWebPartTitel = args[3];

            //An specified management object wasn't assigned a value
            SPLimitedWebPartManager mgr = null;
            //An specified value wasn't assigned to a web part object
            WebPart consumerWebPart = null;
            WebPart providerWebPart = null;


            try
            {
                //initialize webpart manager
                mgr = this.SharepointConnection.Web.GetLimitedWebPartManager(PageUrl, PersonalizationScope.Shared);


                //INIT TRAITEMENT
                //init helper class
                SharepointHelper h = new SharepointHelper();
                // Both lookups match on exact title and return the first hit.
                consumerWebPart = h.GetWebPart(mgr, ConsumerWebPartTitel);
                providerWebPart = h.GetWebPart(mgr, ProviderWebPartTitel);

                //If we find both webparts, connect them
                if ((consumerWebPart != null) && (providerWebPart != null))
                {
                    ProviderConnectionPointCollection providerConnectionPoints = mgr.GetProviderConnectionPoints(providerWebPart);
                    ConsumerConnectionPointCollection consumerConnectionPoints = mgr.GetConsumerConnectionPoints(consumerWebPart);
                    // The first connection point on each side is always used. A part with no
                    // points throws and the shell prints the error.
                    mgr.SPConnectWebParts(providerWebPart, providerConnectionPoints[0], consumerWebPart, consumerConnectionPoints[0]);

                    return "Webparts connected";
                }
                else
                {
                    // When both are missing, only the consumer name is reported.
                    if(consumerWebPart == null)
                        return string.Format("Webpart {0} not found", ConsumerWebPartTitel);
                    else
                        return string.Format("Webpart {0} not found", ProviderWebPartTitel);
                }
                //END TRAITEMENT
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (mgr != null)
                {
                    mgr.Web.Dispose();
                    mgr.Dispose();
                }
            }
        }
    }
}
