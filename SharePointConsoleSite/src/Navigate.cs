/*
 * Makes another web of the connected site collection the active one. It opens the web from a url
 * and stores it in SharepointConnection.Web, where GetActiveWebGuid reads it. A site must already
 * be set in SharepointConnection.Site. Any failure leaves the active web unchanged and only
 * returns a message.
 */
using Sharepoint.Console.Commands;
using System;

namespace SharePoint.Console.Site
{
    class Navigate : BaseCommande
    {
        #region IConsoleCommande Membres

        public override string ShortHelp
        {
            get { return "Navigate to a site"; }
        }

        public override string LongHelp
        {
            get { return "Navigate to a site using this an url. Site must be into the connected sites collection.\nConnection to the site collection is made by Connect statement."; }
        }

        public override string Syntax
        {
            get { return "Navigate 'site url'"; }
        }

        public override string Execute(string[] args)
        {
            // Expects the command word plus one url, so "Navigate subsite" gives two elements. Any
            // other count returns the usage text.
            if (args.Length != 2) return string.Format("Invalide syntax. Use {0}", Syntax);
            string url = args[1];
            if (SharepointConnection.Site != null)
            {
                // A web that does not exist, or any exception from OpenWeb, is reported as a
                // missing site, and SharepointConnection.Web keeps its previous value.
                try
                {
                    Microsoft.SharePoint.SPWeb web = SharepointConnection.Site.OpenWeb(url);
                    if (!web.Exists)
                    {
                        // A web that does not exist is disposed before returning, because it is
                        // not kept as the active one.
                        web.Dispose();
                        return "Web site doesn't exist";
                    }
                    SharepointConnection.Web = web;
                    return string.Format("Active site is {0}", url);
                }
                catch
                {
                    return "Web site doesn't exist";
                }
            }
            else
            {
                return "No opened connection";
            }
        }

        #endregion
    }
}
