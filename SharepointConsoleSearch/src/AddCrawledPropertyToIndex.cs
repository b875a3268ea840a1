/*
 * Marks an existing crawled property so that it is included in the search index. Execute checks
 * the argument count and finds the property by exact name through SharepointHelper. It then sets
 * IsMappedToContents and saves the change with Update. A missing property yields a message rather
 * than an exception.
 */
using System;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using System.Data.SqlClient;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Search
{
    class AddCrawledPropertyToIndex : BaseCommande
    {
        public override string ShortHelp
        {
            get { return "Add a crawled property ton index"; }
        }


        public override string LongHelp
        {
            get { return "This property will be crawled next tim crawl run."; }
        }

        public override string Syntax
        {
            get { return "AddCrawledPropertyToIndex 'PropertyName'"; }
        }


        public override string Execute(String[] args)
        {
            // args[0] is not read here and the property name comes from args[1], so a call with no
            // name or with extra words returns the syntax text instead.
            if (args.Length != 2)
                return String.Format("Invalide syntax. Use {0}", Syntax);

            try
            {
                string sPropertyName = args[1];

                Search.SharepointHelper sh = new SharepointHelper();
                CrawledProperty cp = sh.GetCrawledProperty(SharepointConnection, sPropertyName);
                if (cp == null)
                    return "Property not found";

                cp.IsMappedToContents = true;
                cp.Update();
                return "Crawled Property added to index";

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
