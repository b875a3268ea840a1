/*
 * Points a list content type's edit form at another page, as a console command whose outcome is a
 * returned string. Execute resolves the list under the connected web's URL and sets EditFormUrl on
 * the named content type, which defaults to Item, then saves it.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.List
{
    public class ChangeEditUrl : RecursiveBaseCommande
    {
        public override string ShortHelp
        {
            get { return "Replace the item edit page by another."; }
        }

        public override string LongHelp
        {
            get
            {
                return @"Replace the page used to edit an item of a list by another page.
The new page and the list are defined by there url.
You can also specify the name of the content type that will be impacted by this operation.";
            }
        }

        public override string Syntax
        {
            get { return "ChangeEditUrl 'ListUrl' 'pageUrl' ['ContentTypeName']"; }
        }

        public override string Execute(string[] args)
        {
            // Three or four entries are accepted: list path, page, and an optional content type
            // name.
            if (args.Length < 3 || args.Length > 4)
                return "Invalid number of parameters. Syntax: " + this.Syntax;

            string listUrl = string.Format("{0}/{1}", SharepointConnection.Web.Url, args[1]);
            string pageUrl = args[2];
            string ct = "Item";

            if (args.Length == 4)
                ct = args[3];

            SPList l = SharepointConnection.Web.GetList(listUrl);

            if (l != null)
            {
                // The content type is looked up by name for both the assignment and Update; any
                // exception there becomes the returned message, while GetList errors above are not
                // caught.
                try
                {
                    l.ContentTypes[ct].EditFormUrl = pageUrl;
                    l.ContentTypes[ct].Update();

                    return "Edit form updated";
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            else
            {
                return "Invalid list";
            }
        }
    }
}
