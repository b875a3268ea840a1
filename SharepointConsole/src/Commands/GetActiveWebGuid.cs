/*
 * Prints the ID of the web held by the connection. Because it allows recursion, under Recursive it
 * prints the current web's ID and then each subweb's ID, since the shell passes a separate
 * Connection for each subweb.
 */
using System;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    public class GetActiveWebGuid : RecursiveBaseCommande
    {
        #region ISharepointCommande Members

        public override string Execute(string[] args)
        {
            #region Validity test
            if (args.Length != 1)
            {
                return "Invalide syntax. Use GetActiveWebGuid";
            }
            #endregion

            #region init
            if (this.SharepointConnection.Web != null)
            {
                return this.SharepointConnection.Web.ID.ToString();
            }
            else                
            {
                return "Not connected";
            }
            #endregion

        }

        #endregion
    }
}
