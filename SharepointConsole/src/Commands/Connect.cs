/*
 * Opens the site and web at a URL and stores them in the shared Connection that later commands
 * use. Any site or web already held is first released through Disconnect, so the old objects are
 * disposed before they are replaced.
 */
using System;
using Sharepoint.Console;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    public class Connect : BaseCommande
    {
        public override string Execute(string[] args)
        {
            #region Validity test
            if (args.Length != 2)
            {
                return "Invalide syntax. Use Connect 'url'";
            }
            #endregion

            #region init
            string url = args[1];

            //Cleanup connection
            if ((this.SharepointConnection.Site != null) || (this.SharepointConnection.Web != null))
            {
                ISharepointCommande cmd = new Disconnect();
                cmd.SharepointConnection = SharepointConnection;
                cmd.Execute(null);
            }

            try
            {
                SharepointConnection.Site = new SPSite(url);
                SharepointConnection.Web = SharepointConnection.Site.OpenWeb();

                return String.Format("Connected to {0}", url);
            }
            catch
            {
                return "Connection failed";
            }
            #endregion
        }
    }
}
