/*
 * Runs the search schema commands through Shell.Run. Checks the printed replies together with the
 * CrawledProperty, ManagedProperty and Mapping elements that Shell.Farm exposes from the farm
 * document.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Sharepoint.Console.Tests
{
    /// <summary>
    /// The crawled and managed property commands on the site's Search element.
    /// </summary>
    public class SearchTests
    {
        /// <summary>
        /// Single fails the test unless exactly one element of that kind anywhere in the farm has
        /// the name, compared with case.
        /// </summary>
        private static XElement find(Shell shell, string element, string name)
        {
            return shell.Farm.Descendants(element).Single(e => (string)e.Attribute("Name") == name);
        }

        [Fact]
        public void CreatedCrawledPropertyHasTheVariantTypeGiven()
        {
            Shell shell = new Shell();

            // 31 is accepted and read back, while the non-numeric text gets Invalid Variant Type.
            string output = shell.Run("Connect http://intranet\nCreateCrawledProperty ows_City 31\nGetCrawledPropertyType ows_City\nCreateCrawledProperty ows_Town text\nexit\n");

            Assert.Contains("Crawled Property succefuly created\nSharepoint>31\nSharepoint>Invalid Variant Type", output);
            XElement property = find(shell, "CrawledProperty", "ows_City");
            Assert.Equal("SharePoint", (string)property.Parent.Attribute("Name"));
            // The created element starts with IsMappedToContents false, yet the command leaves it
            // true.
            Assert.Equal("true", (string)property.Attribute("IsMappedToContents"));
        }

        [Fact]
        public void AddCrawledPropertyToIndexFindsItInAnyCategory()
        {
            Shell shell = new Shell();

            // Author is found without naming a category; Nothing matches none and prints Property
            // not found.
            string output = shell.Run("Connect http://intranet\nAddCrawledPropertyToIndex Author\nAddCrawledPropertyToIndex Nothing\nexit\n");

            Assert.Contains("Crawled Property added to index\nSharepoint>Property not found", output);
            Assert.Equal("true", (string)find(shell, "CrawledProperty", "Author").Attribute("IsMappedToContents"));
        }

        [Fact]
        public void CreateManagedPropertyAddsItOnceWithAKnownType()
        {
            Shell shell = new Shell();

            // City TEXT succeeds. city Integer clashes because names match ignoring case, and the
            // duplicate-key failure prints the exist message. Colour is no known type, and a
            // missing type prints the syntax line.
            string output = shell.Run("Connect http://intranet\nCreateManagedProperty City TEXT\nCreateManagedProperty city Integer\nCreateManagedProperty Town Colour\nCreateManagedProperty Town\nexit\n");

            Assert.Contains("Property created\nSharepoint>The property already exist !\nSharepoint>Invalide Property type.", output);
            Assert.Contains("Syntax: CreateManagedProperty [PropertyName] [PropertyType]", output);
            XElement property = find(shell, "ManagedProperty", "City");
            Assert.Equal("Text", (string)property.Attribute("ManagedType"));
            // A new PID is the highest stored PID plus one, so 401 means the largest before was
            // 400.
            Assert.Equal("401", (string)property.Attribute("PID"));
            // Two in all means exactly one existed before, so only City was added.
            Assert.Equal(2, shell.Farm.Descendants("ManagedProperty").Count());
        }

        [Fact]
        public void MapManagedPropertyKeepsTheExistingMappings()
        {
            Shell shell = new Shell();

            string output = shell.Run("Connect http://intranet\nMapManagedProperty Region Author\nMapManagedProperty Region Nothing\nexit\n");

            Assert.Contains("Property mapped\nSharepoint>Crawled property doesn't exist", output);
            string[] mapped = find(shell, "ManagedProperty", "Region").Elements("Mapping").Select(m => (string)m.Attribute("CrawledPropertyName")).ToArray();
            // SetMappings replaces every Mapping, so ows_Region coming first shows the list
            // written kept the old mapping ahead of Author.
            Assert.Equal(new[] { "ows_Region", "Author" }, mapped);
            // Mapping also marks the crawled property Author as mapped to contents.
            Assert.Equal("true", (string)find(shell, "CrawledProperty", "Author").Attribute("IsMappedToContents"));
        }
    }
}
