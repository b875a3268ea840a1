/*
 * Deletes a web part from a page by title, using the shared-scope web part manager and
 * SharepointHelper for the lookup. Outcomes are reported as strings. The manager and its web are
 * disposed on every path after the manager is obtained.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.WebPartPages;
using Sharepoint.Console.Commands;
using System.Linq.Expressions;
using Microsoft.SharePoint;

namespace Sharepoint.Console.WebParts
{
    public class RemoveWebPart : RecursiveBaseCommande
    {
        public override string ShortHelp
        {
            get { return "Remove a webpart from a page"; }
        }

        public override string LongHelp
        {
            get { return "Remove a web part from a page using the title of the web part. If more than one web part exist with this title, the first is removed."; }
        }

        public override string Syntax
        {
            get { return "RemoveWebPart 'PageUrl' 'WebPartTitle'"; }
        }

        public override string Execute(string[] args)
        {
            // args[0] is not read, so Length 3 means page URL and title.
            if (args.Length != 3) return String.Format("Invalide syntax. Use {0}", Syntax);

            // Arguments
            string page = args[1];
            string webPartTitle = args[2];

            SPLimitedWebPartManager wpm = null;
            WebPart webPart = null;

            // Connect wpm
            try
            {
                wpm = SharepointConnection.Web.GetLimitedWebPartManager(page, PersonalizationScope.Shared);
                SharepointHelper sp = new SharepointHelper();
                // The match is exact and case-sensitive, and only the first hit in the manager's
                // list is returned. Further parts with the same title stay on the page.
                webPart = sp.GetWebPart(wpm, webPartTitle);
                if (webPart != null)
                {
                    wpm.DeleteWebPart(webPart);
                    return "Webpart deleted";
                }
                else
                    return "Webpart not found";

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // wpm is null only when getting the manager threw, so there is nothing to dispose
                // in that case.
                if (wpm != null)
                {
                    wpm.Web.Dispose();
                    wpm.Dispose();
                }
            }
        }


    }
}
