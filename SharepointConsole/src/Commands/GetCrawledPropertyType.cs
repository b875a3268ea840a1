/*
 * Reports the variant type number of a crawled property found by exact name.
 * SharepointHelper.GetCrawledProperty searches every category of the site's schema and returns the
 * first match. The printed number is the kind of value CreateCrawledProperty expects as its type
 * argument.
 */
using System;
using Microsoft.Office.Server.Search;
using Microsoft.Office.Server.Search.Administration;

namespace Sharepoint.Console.Commands
{
    class GetCrawledPropertyType : BaseCommande
    {
        public override string Execute(string[] args)
        {
            #region validity test
            //test arguments length
            if (args.Length != 2)
            {
                return "Invalid number of parameters. Syntax: GetCrawledPropertyType [CrawledPropertyName]";
            }
            #endregion
            try
            {
                string CrawledPropName = args[1];

                SharepointHelper helper = new SharepointHelper();

                //search the crawled property
                CrawledProperty prop = helper.GetCrawledProperty(this.SharepointConnection, CrawledPropName);

                //If we find the crawled property, get the type
                if (prop != null)
                {
                    return prop.VariantType.ToString();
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
