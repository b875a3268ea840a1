using System;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.WebPartPages;

namespace Sharepoint.Console.Commands
{
    public class RemoveWebPart : RecursiveBaseCommande
    {
        #region ISharepointCommande Members

        /// <summary>
        /// Deletes the first web part on the page whose title matches exactly, in shared scope.
        /// </summary>
        public override string Execute(string[] args)
        {
            #region validity test
            //An specified management object wasn't assigned a value
            SPLimitedWebPartManager mgr = null;
            //An specified value wasn't assigned to a web part object
            WebPart wp = null;
            //test arguments number
            if (args.Length != 3)
            {
                return "Invalid number of parameters. Syntax: RemoveWebPart 'PageUrl' 'WebPartTitle'";
            }
            #endregion

            string PageUrl = args[1];
            string WebPartTitle = args[2];

            // Errors are rethrown. The shell's executeCommand catches them and prints the message.
            try
            {
                //initialize webpart manager
                mgr = this.SharepointConnection.Web.GetLimitedWebPartManager(PageUrl, PersonalizationScope.Shared);


                //INIT TRAITEMENT
                //init helper class
                SharepointHelper h = new SharepointHelper();
                // A title match is case sensitive. If titles are duplicated, only the first is
                // removed per call.
                wp = h.GetWebPart(mgr, WebPartTitle);

                //If we find the webpart, delete it
                if (wp != null)
                {
                    // The page is changed through the shared-scope manager, so all users see the
                    // removal.
                    mgr.DeleteWebPart(wp);
                    return "Webpart deleted";
                }
                else
                {
                    return "Webpart not found";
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

        #endregion
    }
}
