/*
 * Maps an existing crawled property onto an existing managed property and marks the crawled
 * property for the index. The managed property is fetched by name from the site's search schema
 * and its current mappings are read. One new mapping is added, built from the crawled property's
 * property set, name and variant type plus the managed property's PID, and the full list is
 * written back.
 */
using System;
using Microsoft.Office.Server.Search;
using Microsoft.Office.Server.Search.Administration;

namespace Sharepoint.Console.Commands
{
    class MapManagedProperty : BaseCommande
    {
        public override string Execute(string[] args)
        {
            #region validity test
            //test arguments number
            if (args.Length != 3)
            {
                return "Invalid number of parameters. Syntax: MapManagedProperty 'ManagedPropertyName' 'CrawledPropertyName'";
            }
            #endregion
            try
            {
                string CrawledPropName = args[2];
                string ManagedPropName = args[1];

                Schema schema = new Schema(SearchContext.GetContext(this.SharepointConnection.Site));
                ManagedPropertyCollection mpc = schema.AllManagedProperties;
                ManagedProperty mp = mpc[ManagedPropName];

                MappingCollection maps = mp.GetMappings();
                SharepointHelper helper = new SharepointHelper();

                //search the crawled property
                CrawledProperty cp = helper.GetCrawledProperty(this.SharepointConnection, CrawledPropName);

                //If we find the crawled property, map it
                if (cp != null)
                {
                    Mapping map = new Mapping(cp.Propset, cp.Name, cp.VariantType, mp.PID);
                    maps.Add(map);
                    // The collection passed back holds the mappings read earlier plus the new one,
                    // so the existing mappings are kept alongside it.
                    mp.SetMappings(maps);
                    cp.IsMappedToContents = true;
                    cp.Update();
                    return "Property mapped";
                }
                else
                {
                    return "Crawled property doesn't exist";
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

    }
}
