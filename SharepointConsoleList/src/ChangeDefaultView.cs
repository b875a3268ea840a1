/*
 * Marks an existing view of a list as its default view, as a console command that reports results
 * as returned strings. Execute joins the list path to the connected web's URL, resolves the list,
 * finds the view by name, flags it and saves it.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.List
{
    public class ChangeDefaultView : RecursiveBaseCommande
    {
        public override string ShortHelp
        {
            get { return "Change the default view of a list"; }
        }

        public override string LongHelp
        {
            get { return "Change the default view of a list given by this url. The new default view is identified by this name and must exist."; }
        }

        public override string Syntax
        {
            get { return "Syntax: ChangeDefaultView 'ListUrl' 'DefaultView'"; }
        }

        public override string Execute(string[] args)
        {
            // Only args[1] and args[2] are read, so exactly three entries are required.
            if(args.Length != 3)
                return "Invalid number of parameters. " + this.Syntax;
            
            string listUrl = string.Format("{0}/{1}", SharepointConnection.Web.Url, args[1]);
            string defaultView = args[2];
            SPList l = SharepointConnection.Web.GetList(listUrl);

            if (l != null)
            {
                // A missing view or a failed save is caught and its message returned; GetList sits
                // outside this try, so its exceptions reach the caller.
                try
                {
                    var v = l.Views[defaultView];
                    v.DefaultView = true;
                    v.Update();

                    return "Default view updated";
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
