/*
 * Creates a managed property in the search schema, with a data type chosen from a keyword. Execute
 * checks for name and type arguments, opens the schema through the site's SearchContext, and calls
 * Create on its managed property collection with the matching ManagedDataType. A SqlException
 * whose text contains "duplicate" is turned into an already-exists message, and other failures are
 * rethrown.
 */
using System;
using System.Linq;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using System.Data.SqlClient;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Search
{
    class CreateManagedProperty : BaseCommande
    {
        public override string ShortHelp
        {
            get { return "Create a new managed property"; }
        }
    
        public override string LongHelp
        {
            get { return "Add a new managed property that can be map crawled properties and used by search engine";}
        }
    
        public override string Syntax
        {
            get { return "AddManagedProperty [PropertyName] [PropertyType]"; }
        }


        public override string Execute(String[] args)
        {
            if (args.Length != 3)
                return String.Format("Invalide syntax. Use {0}", this.Syntax);


            try
            {
                string ptype = args[2];
                string pName = args[1];


                // The schema is opened before the type keyword is checked, so an unknown type
                // still touches the search context before the message is returned.
                SearchContext searchContext = SearchContext.GetContext(this.SharepointConnection.Site);
                Schema sc = new Schema(searchContext);
                ManagedPropertyCollection mpc = sc.AllManagedProperties;

                // Matching goes through ToLower, so "DateTime" and "datetime" both reach the
                // DateTime case. An unknown word such as "string" returns an error message and
                // creates nothing.
                switch (ptype.ToLower())
                {
                    case "datetime":
                        mpc.Create(pName, ManagedDataType.DateTime);
                        break;
                    case "decimal":
                        mpc.Create(pName, ManagedDataType.Decimal);
                        break;
                    case "integer":
                        mpc.Create(pName, ManagedDataType.Integer);
                        break;
                    case "text":
                        mpc.Create(pName, ManagedDataType.Text);
                        break;
                    case "yesno":
                        mpc.Create(pName, ManagedDataType.YesNo);
                        break;
                    case "binary":
                        mpc.Create(pName, ManagedDataType.Binary);
                        break;
                    default:
                        return "Invalide Property type.";
                }

                return "Property created";

            }
            catch (SqlException ex) {
                // The check searches the whole exception text, including its message and stack
                // trace, for the word rather than testing an error number.
                if (ex.ToString().Contains("duplicate"))
                {
                        return "The property already exist !";
                }        
                else
                 {
                    throw ex;
                    }
          }

            catch (Exception ex)
            {
                throw ex;
            }
        }
       
    }
}
