// Stand-in for SharePoint's search administration, which no registry serves (see the README).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.SharePoint;

namespace Microsoft.Office.Server.Search.Administration
{
    /// <summary>
    /// The search schema of a site: its Search element of the farm file.
    /// </summary>
    public class SearchContext
    {
        /// <summary>
        /// CreateCrawledProperty ignores isNameEnum here, while the library's method uses it to
        /// mark whether the crawled property's name is an enumerated one.
        /// </summary>
        private XElement search;

        private SearchContext(XElement search)
        {
            this.search = search;
        }

        internal XElement Search
        {
            get { return this.search; }
        }

        public static SearchContext GetContext(SPSite site)
        {
            return new SearchContext(site.Element.Element("Search"));
        }
    }

    public class Schema
    {
        private XElement search;

        public Schema(SearchContext context)
        {
            this.search = context.Search;
        }

        public CategoryCollection AllCategories
        {
            get { return new CategoryCollection(this.search.Elements("Category").Select(c => new Category(c))); }
        }

        public ManagedPropertyCollection AllManagedProperties
        {
            get { return new ManagedPropertyCollection(this.search); }
        }
    }

    public class CategoryCollection : List<Category>
    {
        internal CategoryCollection(IEnumerable<Category> categories)
            : base(categories)
        {
        }

        /// <summary>
        /// Throws for an unknown name.
        /// </summary>
        public Category this[string name]
        {
            get
            {
                foreach (Category category in this)
                {
                    if (Farm.Is(category.Element, "Name", name))
                    {
                        return category;
                    }
                }
                throw new KeyNotFoundException(string.Format("Category {0} not found", name));
            }
        }
    }

    public class Category
    {
        private XElement element;

        internal Category(XElement element)
        {
            this.element = element;
        }

        internal XElement Element
        {
            get { return this.element; }
        }

        public List<CrawledProperty> GetAllCrawledProperties()
        {
            return this.element.Elements("CrawledProperty").Select(p => new CrawledProperty(p)).ToList();
        }

        public CrawledProperty CreateCrawledProperty(string name, bool isNameEnum, Guid propset, int variantType)
        {
            XElement property = new XElement("CrawledProperty",
                new XAttribute("Name", name),
                new XAttribute("Propset", propset),
                new XAttribute("VariantType", variantType),
                new XAttribute("IsMappedToContents", false));
            this.element.Add(property);
            Farm.Save();
            return new CrawledProperty(property);
        }
    }

    public class CrawledProperty
    {
        private XElement element;

        internal CrawledProperty(XElement element)
        {
            this.element = element;
        }

        public string Name
        {
            get { return (string)this.element.Attribute("Name"); }
        }

        public Guid Propset
        {
            get { return (Guid)this.element.Attribute("Propset"); }
        }

        public int VariantType
        {
            get { return (int)this.element.Attribute("VariantType"); }
        }

        /// <summary>
        /// Write-only in this stub, unlike the library's CrawledProperty, whose IsMappedToContents
        /// can also be read.
        /// </summary>
        public bool IsMappedToContents
        {
            set { this.element.SetAttributeValue("IsMappedToContents", value); }
        }

        public void Update()
        {
            Farm.Save();
        }
    }

    public enum ManagedDataType
    {
        Text, Integer, Decimal, DateTime, YesNo, Binary
    }

    public class ManagedPropertyCollection
    {
        private XElement search;

        internal ManagedPropertyCollection(XElement search)
        {
            this.search = search;
        }

        /// <summary>
        /// Throws for an unknown name.
        /// </summary>
        public ManagedProperty this[string name]
        {
            get
            {
                XElement property = this.search.Elements("ManagedProperty").FirstOrDefault(p => Farm.Is(p, "Name", name));
                if (property == null)
                {
                    throw new KeyNotFoundException(string.Format("Managed property {0} not found", name));
                }
                return new ManagedProperty(property);
            }
        }

        /// <summary>
        /// Adds the property with the next free PID. An existing name fails as SharePoint's
        /// database does, with a SqlException about a duplicate key.
        /// </summary>
        public ManagedProperty Create(string name, ManagedDataType managedType)
        {
            if (this.search.Elements("ManagedProperty").Any(p => Farm.Is(p, "Name", name)))
            {
                throw duplicate(name);
            }
            int pid = this.search.Elements("ManagedProperty").Select(p => (int)p.Attribute("PID")).DefaultIfEmpty(0).Max() + 1;
            XElement property = new XElement("ManagedProperty",
                new XAttribute("Name", name),
                new XAttribute("PID", pid),
                new XAttribute("ManagedType", managedType));
            this.search.Add(property);
            Farm.Save();
            return new ManagedProperty(property);
        }

        /// <summary>
        /// SqlException has no public constructor, so it is built through its non-public one.
        /// </summary>
        private static SqlException duplicate(string name)
        {
            SqlErrorCollection errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            ConstructorInfo constructor = typeof(SqlException).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new Type[] { typeof(string), typeof(SqlErrorCollection), typeof(Exception), typeof(Guid) }, null);
            string message = string.Format("Cannot insert duplicate key row for managed property {0}.", name);
            return (SqlException)constructor.Invoke(new object[] { message, errors, null, Guid.Empty });
        }
    }

    public class ManagedProperty
    {
        private XElement element;

        internal ManagedProperty(XElement element)
        {
            this.element = element;
        }

        public int PID
        {
            get { return (int)this.element.Attribute("PID"); }
        }

        /// <summary>
        /// A copy: changes reach the file through SetMappings.
        /// </summary>
        public MappingCollection GetMappings()
        {
            MappingCollection mappings = new MappingCollection();
            foreach (XElement mapping in this.element.Elements("Mapping"))
            {
                mappings.Add(new Mapping((Guid)mapping.Attribute("Propset"), (string)mapping.Attribute("CrawledPropertyName"), (int)mapping.Attribute("VariantType"), this.PID));
            }
            return mappings;
        }

        public void SetMappings(MappingCollection mappings)
        {
            this.element.Elements("Mapping").Remove();
            foreach (Mapping mapping in mappings)
            {
                this.element.Add(mapping.Element);
            }
            Farm.Save();
        }
    }

    public class MappingCollection : List<Mapping>
    {
    }

    public class Mapping
    {
        private Guid propset;
        private string crawledPropertyName;
        private int variantType;

        /// <summary>
        /// The managed property's PID is not stored: a mapping lies inside its property.
        /// </summary>
        public Mapping(Guid propset, string crawledPropertyName, int variantType, int pid)
        {
            // The library's Mapping keeps the pid argument as its ManagedPid; this stub drops it.
            this.propset = propset;
            this.crawledPropertyName = crawledPropertyName;
            this.variantType = variantType;
        }

        internal XElement Element
        {
            get
            {
                return new XElement("Mapping",
                    new XAttribute("CrawledPropertyName", this.crawledPropertyName),
                    new XAttribute("Propset", this.propset),
                    new XAttribute("VariantType", this.variantType));
            }
        }
    }
}
