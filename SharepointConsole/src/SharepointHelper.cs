/*
 * Lookups used by the commands: a web part on a page by its title, and a crawled property by name.
 * Both scan in order and return the first exact, case-sensitive match, or null, leaving the caller
 * to report that nothing was found.
 */
using System;
using System.Web.UI.WebControls;
using Microsoft.Office.Server.Search;
using Microsoft.Office.Server.Search.Administration;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.WebPartPages;
using Microsoft.SharePoint;
using Sharepoint.Console.Commands;
using System.Data.SqlClient;

namespace Sharepoint.Console
{
    public class SharepointHelper
    {

        public WebPart GetWebPart(SPLimitedWebPartManager wpm, string title)
        {
            foreach (WebPart wp in wpm.WebParts)
            {
                if (wp.Title == title)
                {
                    return wp;
                }
            }

            return null;
        }

        public CrawledProperty GetCrawledProperty(Connection conn, string propertyName)
        {
            // Every category of the connected site's search schema is scanned in turn, so a name
            // present in several categories resolves to the first category that holds it.
            SearchContext context = SearchContext.GetContext(conn.Site);
            Schema schema = new Schema(context);
            CategoryCollection categories = schema.AllCategories;

            // retreive the crawled property
            foreach (Category category in categories)
            {
                foreach (CrawledProperty crawledProp in category.GetAllCrawledProperties())
                {
                    if (crawledProp.Name == propertyName)
                    {
                        return crawledProp;
                    }
                }
            }
            return null;
        }
    }
}
