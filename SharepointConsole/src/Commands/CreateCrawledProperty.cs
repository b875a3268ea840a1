/*
 * Creates a crawled property in the search schema's category named SharePoint, then marks it as
 * included in the index. The type argument must parse as an integer variant type; otherwise the
 * command stops before touching the schema. The property set GUID is fixed in the code, not taken
 * from the arguments.
 */
using System;
using Microsoft.Office.Server.Search;
using Microsoft.Office.Server.Search.Administration;

namespace Sharepoint.Console.Commands
{
    class CreateCrawledProperty : BaseCommande
    {
        public override string Execute(string[] args)
        {

            #region validity test
            //test arguments number
            if (args.Length != 3)
            {
                return "Invalid number of parameters. Syntax: CreateCrawledProperty [PropertyName] [PropertyType]";
            }
            #endregion
            try
            {
                string propertyType = args[2];
                string PropertyName = args[1];
                int VariantType;

                //int parse the value
                if (!int.TryParse(propertyType, out VariantType))
                {
                    return "Invalid Variant Type";
                }

                // Every property created by this command goes into this one property set.
                Guid guid = new Guid("00130329-0000-0130-c000-000000131346");

                Schema schema = new Schema(SearchContext.GetContext(this.SharepointConnection.Site));
                CategoryCollection categories = schema.AllCategories;
                Category category = categories["SharePoint"];

                CrawledProperty cp = category.CreateCrawledProperty(PropertyName, false, guid, VariantType);

                if (cp == null)
                {
                    return "Creation failed";
                }

                // The new property is flagged for the index and saved with Update, the same steps
                // AddCrawledPropertyToIndex applies to an existing property.
                cp.IsMappedToContents = true;
                cp.Update();
                return "Crawled Property succefuly created";
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

    }
}
