using System;
using Microsoft.SharePoint.WebPartPages;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using System.Xml;

namespace Sharepoint.Console.Commands
{
    public class AddWebPart : RecursiveBaseCommande
    {
        /// <summary>
        /// Imports a web part definition file and adds it to the page, either in the zone and index
        /// from the file or in the given zone and index.
        /// </summary>
        public override string Execute(string[] args)
        {
            #region validity test
            //test arguments number
            if (args.Length != 3 && args.Length != 5)
            {
                return "Invalid number of parameters. Syntax: AddWebPArt 'PageUrl' 'pathToDwpFile' ['zoneId'] ['zoneIndex']";
            }
            #endregion

            //INIT VAR
            string PageUrl = args[1];
            string pathToDwpFile = args[2];

            //An specified management object wasn't assigned a value
            SPLimitedWebPartManager mgr = null;
            //A string wasn't assigned to retrieve error information
            string errorMessage;
            //An specified value wasn't assigned to a web part object
            WebPart wp = null;

            try
            {
                //initialize webpart manager
                mgr = this.SharepointConnection.Web.GetLimitedWebPartManager(PageUrl, PersonalizationScope.Shared);

                //INIT TRAITEMENT
                using (XmlReader reader = XmlReader.Create(pathToDwpFile))
                {
                    // When the import fails it returns null and fills errorMessage, which becomes
                    // the result.
                    wp = mgr.ImportWebPart(reader, out errorMessage);
                }


                //check if the webpart can be loaded and added to the page
                if (wp != null)
                {
                    if (args.Length == 3)
                    {
                        // A null zone with the part's own ZoneIndex keeps the placement stored in
                        // the file.
                        mgr.AddWebPart(wp, null, wp.ZoneIndex);
                    }
                    else
                    {
                        int zoneIndex;
                        // A non-numeric index returns early after the import, leaving the page
                        // unchanged.
                        if (!int.TryParse(args[4], out zoneIndex))
                        {
                            return "Invalid zone index";
                        }
                        mgr.AddWebPart(wp, args[3], zoneIndex);
                    }

                    return "Webpart added";
                }
                else
                {
                    return errorMessage;
                }
                //END TRAITEMENT
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (mgr != null)
                {
                    mgr.Web.Dispose();
                    mgr.Dispose();
                }
            }
        }
    }
}
