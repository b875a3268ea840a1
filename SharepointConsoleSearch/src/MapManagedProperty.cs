/*
 * Adds a mapping from an existing crawled property to an existing managed property. Execute reads
 * the managed name from args[1] and the crawled name from args[2], then loads the managed
 * property's current mappings. It appends a Mapping built from the crawled property's property
 * set, name and variant type plus the managed property's PID. Finally it writes the list back with
 * SetMappings and flags the crawled property for the index.
 */
using System;
using Microsoft.Office.Server.Search.Administration;
using Microsoft.SharePoint;
using System.Data.SqlClient;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Search
{
    class MapManagedProperty : BaseCommande
    {
        public override string ShortHelp
        {
            get { return "Map a managed property"; }
        }

        public override string LongHelp
        {
            get { return "Map an existing crawled property to an existing managed property."; }
        }

        public override string Syntax
        {
            get { return "MapManagedProperty 'ManagedPropertyName' 'CrawledPropertyName'"; }
        }

        public override string Execute(String[] args)
        {
            if (args.Length != 3)
                return String.Format("Invalide syntax. Use {0}", this.Syntax);

            
            try
            {
                string CrawledPropertyName = args[2];
                string ManagedPropertyName = args[1];

                Schema sc = new Schema(SearchContext.GetContext(this.SharepointConnection.Site));

                
                ManagedPropertyCollection mpc = sc.AllManagedProperties;
                // The managed property and its mappings are read before the crawled property is
                // checked, so a missing crawled property leaves both unchanged.
                ManagedProperty mp = mpc[ManagedPropertyName];

                MappingCollection mc = mp.GetMappings();

                SharepointHelper sh = new SharepointHelper();

                CrawledProperty cp = sh.GetCrawledProperty(SharepointConnection, CrawledPropertyName);
                if (cp != null)
                {
                    Mapping nmapping = new Mapping(cp.Propset, cp.Name, cp.VariantType, mp.PID);
                    mc.Add(nmapping);

                    mp.SetMappings(mc);
                    cp.IsMappedToContents = true;
                    cp.Update();

                    return "Property mapped";
                    
                }
                else { return "Crawled property doesn't exist"; }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
