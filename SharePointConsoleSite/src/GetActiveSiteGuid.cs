/*
 * Returns the ID of the site collection held in SharepointConnection.Site as a string, or "Not
 * connected" when no site is set. It only reads that shared connection and changes nothing.
 */
using Sharepoint.Console.Commands;
using System;

namespace Sharepoint.Console.Site
{
    public class GetActiveSiteGuid : BaseCommande
    {
        public override string ShortHelp
        {
            get { return "Get the guid of the site collection"; }
        }

        public override string LongHelp
        {
            get { return "Get the guid of the site collection (spSite) previously connected"; }
        }

        public override string Syntax
        {
            get { return "GetActiveSiteGuid"; }
        }

        public override string Execute(string[] args)
        {
            // args includes the command word, so one element means no arguments were given. Any
            // other count returns the usage text.
            if (args.Length != 1) return string.Format("Invalide syntax. Use {0}", Syntax);

            if (SharepointConnection.Site != null)
            {
                return SharepointConnection.Site.ID.ToString();
            }
            else
            {
                return "Not connected";
            }

        }
    }
}
