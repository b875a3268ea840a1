/*
 * Sets the edit form page of one content type on a list in the current web. The list is found by
 * joining the web URL, a slash and the relative list argument. The content type is Item unless a
 * fourth token names one, so the command accepts three or four tokens, counting the command name.
 */
using System;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    public class ChangeEditUrl : RecursiveBaseCommande
    {
        #region ISharepointCommande Members

        public override string Execute(string[] args)
        {
            string returnValue = null;

            if ((args.Length < 3) || (args.Length > 4))
            {
                return "Invalid number of parameters. Syntax: ChangeEditUrl 'ListUrl' 'pageUrl' ['ContentTypeName']";
            }

            string listUrl = string.Format("{0}/{1}", this.SharepointConnection.Web.Url, args[1]);
            string pageUrl = args[2];
            string contentTypeName = "Item";

            if (args.Length == 4)
            {
                contentTypeName = args[3];
            }

            SPList list = this.SharepointConnection.Web.GetList(listUrl);
            if (list != null)
            {
                try
                {
                    // An unknown content type name or a failed update is caught below, and the
                    // exception message is returned as the command's output.
                    list.ContentTypes[contentTypeName].EditFormUrl = pageUrl;
                    list.ContentTypes[contentTypeName].Update();
                    returnValue = "Edit form updated";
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
