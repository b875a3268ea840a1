/*
 * Prints the numeric variant type of an existing crawled property, the value that
 * CreateCrawledProperty takes as its type argument. Execute requires one property name after
 * args[0] and looks it up by exact name through SharepointHelper. It returns VariantType as text,
 * or a not-found message.
 */
using System;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using System.Data.SqlClient;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Search
{
    class GetCrawledPropertyType : BaseCommande
    {
        public override string ShortHelp
        {
            get { return "Get crawled property type"; }
        }

        public override string LongHelp
        {
            get { return "Retrieve the number identifying the internal type of a crawled property. This information is necessary to recreate the same on another server using CreateCrawledProperty statement."; }
        }

        public override string Syntax
        {
            get { return "GetCrawledPropertyType [CrawledPropertyName]"; }
        }


        public override string Execute(String[] args)
        {
            if (args.Length != 2)
                return String.Format("Invalide syntax. Use {0}", this.Syntax);
             

            try
            {
                string sPropertyName = args[1];

                Search.SharepointHelper sh = new SharepointHelper();
                CrawledProperty cp = sh.GetCrawledProperty(this.SharepointConnection, sPropertyName);
                // The helper returns the first property with this name across all categories, so
                // if several categories hold the same name, the type printed is the first one
                // found.
                if (cp == null)
                    return "Property not found";
                else
                    return cp.VariantType.ToString();

            }
            catch (Exception ex)
            {
                throw ex;
            }
            }


    }
}
