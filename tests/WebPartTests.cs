/*
 * Checks the web part commands against the root web's default.aspx, then reads farm.xml back to
 * see what the program saved. writeDwp writes a .dwp file titled Cities for a given type name, and
 * parts collects saved parts by Title from anywhere in the farm. Each test also matches the
 * printed replies, which appear in input order separated by the prompt.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Sharepoint.Console.Tests
{
    /// <summary>
    /// AddWebPart, RemoveWebPart and ActiveWebPartsConnection on the page default.aspx of the root
    /// web, which holds the sample parts Regions (provider) and Region Tasks (consumer).
    /// </summary>
    public class WebPartTests
    {
        private static string writeDwp(Shell shell, string typeName)
        {
            // The file is named after the type, so two calls in one test with different types
            // write different files; its contents place the part in zone Right at order 2.
            return shell.WriteFile(typeName + ".dwp",
                "<WebPart xmlns='http://schemas.microsoft.com/WebPart/v2'><Title>Cities</Title><ZoneID>Right</ZoneID><PartOrder>2</PartOrder>"
                + "<Assembly>Microsoft.SharePoint</Assembly><TypeName>" + typeName + "</TypeName></WebPart>");
        }

        private static XElement[] parts(Shell shell, string title)
        {
            // Reads the farm afresh on each call, so the result reflects the file after Run.
            return shell.Farm.Descendants("WebPart").Where(p => (string)p.Attribute("Title") == title).ToArray();
        }

        [Fact]
        public void AddWebPartPlacesThePartByTheFileOrByTheZoneGiven()
        {
            Shell shell = new Shell();
            string dwp = writeDwp(shell, "Stubs.WebParts.ProviderWebPart");

            // The same file is added twice: first in the zone the file gives, then in zone Left at
            // index 1 given on the command line.
            string output = shell.Run("Connect http://intranet\nAddWebPart default.aspx " + dwp + "\nAddWebPart default.aspx " + dwp + " Left 1\nexit\n");

            Assert.Contains("Webpart added\nSharepoint>Webpart added", output);
            XElement[] added = parts(shell, "Cities");
            // The saved Type attribute joins the file's TypeName and Assembly with a comma.
            Assert.Equal(new[] { "Right/2", "Left/1" }, added.Select(p => p.Attribute("ZoneID").Value + "/" + p.Attribute("ZoneIndex").Value));
            Assert.Equal("Stubs.WebParts.ProviderWebPart, Microsoft.SharePoint", (string)added[0].Attribute("Type"));
        }

        [Fact]
        public void AddWebPartWithABadIndexOrTypeAddsNothing()
        {
            Shell shell = new Shell();
            string before = File.ReadAllText(shell.FarmPath);

            // The index "first" is not a number, and Stubs.WebParts.Nothing cannot be loaded; each
            // stops its add.
            string output = shell.Run("Connect http://intranet\nAddWebPart default.aspx " + writeDwp(shell, "Stubs.WebParts.ProviderWebPart") + " Left first\nAddWebPart default.aspx " + writeDwp(shell, "Stubs.WebParts.Nothing") + "\nexit\n");

            Assert.Contains("Invalid zone index\nSharepoint>Cannot import this Web Part: the type Stubs.WebParts.Nothing, Microsoft.SharePoint could not be loaded.", output);
            // An identical file shows that neither failed command changed the farm.
            Assert.Equal(before, File.ReadAllText(shell.FarmPath));
        }

        [Fact]
        public void RemoveWebPartRemovesThePartWithThatTitle()
        {
            Shell shell = new Shell();

            // The second removal finds nothing, since the first already took the only part with
            // that title.
            string output = shell.Run("Connect http://intranet\nRemoveWebPart default.aspx Regions\nRemoveWebPart default.aspx Regions\nexit\n");

            Assert.Contains("Webpart deleted\nSharepoint>Webpart not found", output);
            Assert.Empty(parts(shell, "Regions"));
            // The part titled Region Tasks stays, so only an exact title match is removed.
            Assert.Single(parts(shell, "Region Tasks"));
        }

        [Fact]
        public void ActiveWebPartsConnectionConnectsTheConsumerToTheProvider()
        {
            Shell shell = new Shell();

            // The consumer's title has a space and is quoted; the consumer comes before the
            // provider.
            string output = shell.Run("Connect http://intranet\nActiveWebPartsConnection default.aspx \"Region Tasks\" Regions\nActiveWebPartsConnection default.aspx Nothing Regions\nexit\n");

            Assert.Contains("Webparts connected\nSharepoint>Webpart Nothing not found", output);
            // Single shows the failed second call added no connection; the part IDs are those of
            // Regions and Region Tasks on the page.
            XElement connection = shell.Farm.Descendants("Connection").Single();
            Assert.Equal("g_1", (string)connection.Attribute("ProviderID"));
            Assert.Equal("RegionProvider", (string)connection.Attribute("ProviderConnectionPointID"));
            Assert.Equal("g_2", (string)connection.Attribute("ConsumerID"));
            Assert.Equal("RegionConsumer", (string)connection.Attribute("ConsumerConnectionPointID"));
        }
    }
}
