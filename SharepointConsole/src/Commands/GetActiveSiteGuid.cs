/*
 * Prints the ID of the connected site collection, or a not-connected message when no site is open.
 * Because it derives from BaseCommande, it is refused inside a Recursive call.
 */
using System;

namespace Sharepoint.Console.Commands
{
    public class GetActiveSiteGuid : BaseCommande
    {

        public override string Execute(string[] args)
        {
            #region Validity test
            if (args.Length != 1)
            {
                return "Invalide syntax. Use GetActiveSiteGuid";
            }
            #endregion

            #region init
            if (this.SharepointConnection.Site != null)
            {
                return this.SharepointConnection.Site.ID.ToString();
            }
            else
            {
                return "Not connected";
            }
            #endregion

        }
    }
}
