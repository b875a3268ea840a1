/*
 * Creates a crawled property with a caller-given name and numeric variant type in the search
 * schema's "SharePoint" category, then marks it as mapped to contents so it is indexed. Execute
 * validates the argument count and parses the type as an integer. It builds a Schema from the
 * site's SearchContext, creates the property under a fixed property-set GUID and saves the flag
 * with Update.
 */
using System;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Search
{
    class CreateCrawledProperty : BaseCommande
    {
        public override string ShortHelp
        {
            get { return "Create a new crawled property"; }
        }

        public override string LongHelp
        {
            get { return "Creating a new crawled property is a interessing command when you must map this property corresponding to a new column because you don't wait that a crawl run."; }
        }
        public override string Syntax
        {
            get { return "CreateCrawledProperty [PropertyName] [PropertyType]"; }
        }


        public override string Execute(String[] args)
        {
            if (args.Length != 3)
                return String.Format("Invalide syntax. Use {0}", this.Syntax);


            try
            {
                string pType = args[2];
                string pName = args[1];
                // http://blogs.msdn.com/b/uksharepoint/archive/2011/08/07/what-are-the-variant-type-codes-for-each-managed-property-type.aspx
                int ivt;
                // The type must be a plain integer, such as the number GetCrawledPropertyType
                // prints for an existing property; non-numeric text stops here before the schema
                // is opened.
                if (!int.TryParse(pType, out ivt))
                    return "Invalid Variant Type";


                Guid propGuid = new Guid( 
                    "00130329-0000-0130-c000-000000131346");

                    Schema sc = new Schema(SearchContext.GetContext(this.SharepointConnection.Site));
                    CategoryCollection cc = sc.AllCategories;

                    Category c = cc["SharePoint"];

                    // The property is always created in this one category with the fixed GUID; a
                    // null result is reported as a failure message.
                    CrawledProperty crawledProperty = c.CreateCrawledProperty(pName, false, propGuid, ivt);
                    if (crawledProperty == null) return "Creation failed";

                    crawledProperty.IsMappedToContents = true;
                    crawledProperty.Update();

                    return "Crawled Property succefuly created";

                }

                catch (Exception ex)
                {
                    throw ex;
                }
            }

           
 }

}
