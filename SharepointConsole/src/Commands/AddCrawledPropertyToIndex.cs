/*
 * Marks an existing crawled property as included in the search index. The name from the command
 * line is looked up with SharepointHelper.GetCrawledProperty. That lookup scans every category of
 * the connected site's search schema and returns the first exact match. The matching property gets
 * IsMappedToContents set and is saved.
 */
using System;
using Microsoft.Office.Server.Search;
using Microsoft.Office.Server.Search.Administration;

namespace Sharepoint.Console.Commands
{
    class AddCrawledPropertyToIndex : BaseCommande
    {
        public override string Execute(string[] args)
        {
            #region validity test
            //test arguments length
            if (args.Length != 2)
            {
                return "Invalid number of parameters. Syntax: AddCrawledPropertyToIndex 'PropertyName'";
            }
            #endregion
            try
            {
                string CrawledPropName = args[1];

                SharepointHelper helper = new SharepointHelper();

                //search the crawled property
                CrawledProperty prop = helper.GetCrawledProperty(this.SharepointConnection, CrawledPropName);

                //If we find the crawled property, update
                if (prop != null)
                {
                    // Update writes the changed flag back to the schema; without it the change
                    // stays on the in-memory object only.
                    prop.IsMappedToContents = true;
                    prop.Update();
                    return "Crawled Property added to index";
                }
                else
                {
                    return "Property not found";

                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

    }
}
