/*
 * Returns the first web part, in the manager's order, whose Title equals the given title exactly,
 * or null if none does.
 */
using System;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI.WebControls.WebParts;

namespace Sharepoint.Console.WebParts
{
    public class SharepointHelper
    {

        public WebPart GetWebPart(SPLimitedWebPartManager wpm, string title)
        {
            foreach (WebPart wp in wpm.WebParts)
                if (wp.Title == title) return wp;

            return null;
        }
    }
}
