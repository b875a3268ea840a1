/*
 * Makes a named view the default view of a list in the current web. The list argument is relative:
 * it is appended to the connected web's URL with a slash between them, so 'Lists/Tasks' resolves
 * under that web.
 */
using System;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    public class ChangeDefaultView : RecursiveBaseCommande
    {
        #region ISharepointCommande Members

        public override string Execute(string[] args)
        {
            string returnValue = null;

            if (args.Length != 3)
            {
                return "Invalid number of parameters. Syntax: ChangeDefaultView 'ListUrl' 'DefaultView'";
            }

            string listUrl = string.Format("{0}/{1}", this.SharepointConnection.Web.Url, args[1]);
            string viewName = args[2];

            SPList list = this.SharepointConnection.Web.GetList(listUrl);
            if (list != null)
            {
                try
                {
                    // An unknown view name, or any failure of the update, is caught and its
                    // message becomes the command's output instead of an exception.
                    SPView v = list.Views[viewName];
                    v.DefaultView = true;
                    v.Update();
                    returnValue = "Default view updated";
                }
                catch (Exception ex)
                {
                    returnValue = ex.Message;
                }

            }
            else
            {
                return "Invalid list";
            }

            return returnValue;
        }

        #endregion
    }
}
