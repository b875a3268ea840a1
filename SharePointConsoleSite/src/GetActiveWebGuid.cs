/*
 * Returns the ID of the web held in SharepointConnection.Web as a string, or "Not connected" when
 * none is set. On success, Navigate stores the web it opened in that field.
 */
using Sharepoint.Console.Commands;
using System;

namespace Sharepoint.Console.Site
{
    public class GetActiveWebGuid : RecursiveBaseCommande
    {
        public override string ShortHelp
        {
            get { return "Get the active web guid"; }
        }

        public override string LongHelp
        {
            get { return "Get the guid of the spSeb object where the connection point now."; }
        }

        public override string Syntax
        {
            get { return "GetActiveWebGuid"; }
        }

        public override string Execute(string[] args)
        {
            if (args.Length != 1) return string.Format("Invalide syntax. Use {0}", Syntax);

            // Only Web is checked, so a connected site with no web set still reports "Not
            // connected".
            if (SharepointConnection.Web != null)
            {
                return SharepointConnection.Web.ID.ToString();
            }
            else
            {
                return "Not connected";
            }

        }
    }
}
