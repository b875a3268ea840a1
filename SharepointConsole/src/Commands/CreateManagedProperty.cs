/*
 * Creates a managed property in the connected site's search schema from a name and a type word.
 * The type word is lowercased and matched against six names: datetime, decimal, integer, text,
 * yesno and binary. Each name maps to the ManagedDataType member of the same meaning. Any other
 * word returns an error and creates nothing. A SQL exception whose text mentions duplicate is
 * reported as an existing property; other exceptions go back to the shell, which prints their
 * message.
 */
using System;
using System.Linq;
using Microsoft.Office.Server.Search;
using Microsoft.Office.Server.Search.Administration;
using System.Data.SqlClient;

namespace Sharepoint.Console.Commands
{
    class CreateManagedProperty : BaseCommande
    {
        /// <summary>
        /// Creates a managed property of a named type. The type name is case insensitive.
        /// </summary>
        public override string Execute(string[] args)
        {
            #region validity test
            //test arguments number
            if (args.Length != 3)
            {
                return "Invalid number of parameters. Syntax: CreateManagedProperty [PropertyName] [PropertyType]";
            }
            #endregion
            try
            {
                string propertyType = args[2];
                string PropertyName = args[1];

                Schema schema = new Schema(SearchContext.GetContext(this.SharepointConnection.Site));
                ManagedPropertyCollection mpc = schema.AllManagedProperties;

                // Lowercasing makes the match case insensitive, so YesNo and YESNO both reach the
                // yesno case.
                switch (propertyType.ToLower())
                {
                    case "datetime":
                        mpc.Create(PropertyName, ManagedDataType.DateTime);
                        break;
                    case "decimal":
                        mpc.Create(PropertyName, ManagedDataType.Decimal);
                        break;
                    case "integer":
                        mpc.Create(PropertyName, ManagedDataType.Integer);
                        break;
                    case "text":
                        mpc.Create(PropertyName, ManagedDataType.Text);
                        break;
                    case "yesno":
                        mpc.Create(PropertyName, ManagedDataType.YesNo);
                        break;
                    case "binary":
                        mpc.Create(PropertyName, ManagedDataType.Binary);
                        break;
                    default:
                        return "Invalide Property type.";
                }

                return "Property created";
            }
            catch (System.Data.SqlClient.SqlException exception)
            {
                // ToString includes the message, the inner exceptions and the stack trace, so the
                // word is searched in all of them, not just in Message.
                if (exception.ToString().Contains("duplicate"))
                {
                    return "The property already exist !";
                }
                else
                {
                    throw exception;
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

    }
}
