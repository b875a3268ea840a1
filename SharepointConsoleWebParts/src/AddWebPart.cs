/*
 * Imports a web part from an XML definition file and adds it to a page. The part goes either to
 * the zone index carried by its definition or to an explicitly given zone id and index. The page's
 * shared-scope web part manager does the work and is disposed along with its web afterward.
 */
using System;
using Microsoft.SharePoint.WebPartPages;
using System.Xml;
using System.Web.UI.WebControls.WebParts;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.WebParts
{
    public class AddWebPart : RecursiveBaseCommande
    {
        public override string ShortHelp
        {
            get { return "Add a web part to a page."; }
        }

        public override string LongHelp
        {
            get { return "Add a web part to a page using ths xml web part definition file (dwp or webpart). You can also specify zone and index."; }
        }

        public override string Syntax
        {
            get { return "AddWebPArt 'PageUrl' 'pathToDwpFile' ['zoneId'] ['zoneIndex']"; }
        }

        public override string Execute(string[] args)
        {
          // Length 3 means page and file only, and 5 adds zone and index. Length 4 is rejected, so
          // a zone cannot be given without an index.
          if (args.Length != 3 && args.Length !=5) return String.Format("Invalide syntax. Use {0}", Syntax);

            // Arguments
            string page = args[1];
            string xmldefinitionfile = args[2];

            SPLimitedWebPartManager wpm = null;
            string errorText;
            WebPart webPart = null;

            // Connect wpm
            try
            {
                wpm = SharepointConnection.Web.GetLimitedWebPartManager(page, PersonalizationScope.Shared);

                // read xml
                using (XmlReader reader = XmlReader.Create(xmldefinitionfile))
                {
                    // When the import fails, webPart is null and errorText holds the message that
                    // is returned below.
                    webPart = wpm.ImportWebPart(reader, out errorText);
                }

                if (webPart != null)
                {
                    if (args.Length == 3)
                    {
                        // With no zone given, null is passed as the zone id and the index stored
                        // in the imported definition is reused.
                        wpm.AddWebPart(webPart, null, webPart.ZoneIndex);
                    }
                    else
                    {
                        int index;
                        // This return comes after the import, so an index such as "x" leaves
                        // nothing added, but the finally block still disposes the manager.
                        if (!int.TryParse(args[4], out index)) return "Invalid zone index";

                        wpm.AddWebPart(webPart, args[3], index);

                    }
                    return "Webpart added";
                }
                else
                    return errorText;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (wpm != null)
                {
                    wpm.Web.Dispose();
                    wpm.Dispose();
                }
            }
        }


    }
}
