// Stand-in for SharePoint's search administration, which no registry serves (see the README).
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;

namespace Microsoft.Office.Server.Search.Administration
{
    public class SearchContext
    {
        public static SearchContext GetContext(SPSite site)
        {
            throw new NotImplementedException();
        }
    }

    public class Schema
    {
        public Schema(SearchContext context)
        {
        }

        public CategoryCollection AllCategories
        {
            get { throw new NotImplementedException(); }
        }

        public ManagedPropertyCollection AllManagedProperties
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class CategoryCollection : List<Category>
    {
        public Category this[string name]
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class Category
    {
        public List<CrawledProperty> GetAllCrawledProperties()
        {
            throw new NotImplementedException();
        }

        public CrawledProperty CreateCrawledProperty(string name, bool isNameEnum, Guid propset, int variantType)
        {
            throw new NotImplementedException();
        }
    }

    public class CrawledProperty
    {
        public string Name { get; set; }
        public Guid Propset { get; set; }
        public int VariantType { get; set; }
        public bool IsMappedToContents { get; set; }

        public void Update()
        {
            throw new NotImplementedException();
        }
    }

    public enum ManagedDataType
    {
        Text, Integer, Decimal, DateTime, YesNo, Binary
    }

    public class ManagedPropertyCollection
    {
        public ManagedProperty this[string name]
        {
            get { throw new NotImplementedException(); }
        }

        public ManagedProperty Create(string name, ManagedDataType managedType)
        {
            throw new NotImplementedException();
        }
    }

    public class ManagedProperty
    {
        public int PID { get; set; }

        public MappingCollection GetMappings()
        {
            throw new NotImplementedException();
        }

        public void SetMappings(MappingCollection mappings)
        {
            throw new NotImplementedException();
        }
    }

    public class MappingCollection : List<Mapping>
    {
    }

    public class Mapping
    {
        public Mapping(Guid propset, string crawledPropertyName, int variantType, int pid)
        {
        }
    }
}
