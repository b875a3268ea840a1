/*
 * Finds a crawled property by name for the search commands. GetCrawledProperty scans every
 * category of the site's search schema and each crawled property within it. It returns the first
 * match, or null when none matches.
 */
using System;
using Microsoft.Office.Server.Search.Administration;
using System.Data.SqlClient;
using Microsoft.SharePoint;
using Sharepoint.Console.Entities;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Search
{
    public class SharepointHelper
    {
        public CrawledProperty GetCrawledProperty(Connection conn, string propertyName)
        {
            SearchContext searchcontext = SearchContext.GetContext(conn.Site);
            Schema sc = new Schema(searchcontext);
            CategoryCollection cc = sc.AllCategories;
            foreach (Category c in cc)
            {
                foreach (CrawledProperty cp in c.GetAllCrawledProperties())
                {
                    // String == compares ordinally and case-sensitively, so "Title" does not match
                    // "title".
                    if (cp.Name == propertyName)
                        return cp;
                }
            }
            
            return null;
        }
        
    }
}
