/*
 * Builds a private temp folder holding a sample farm XML file, then starts the console under mono
 * with that file named in SHAREPOINT_FARM and types a scripted session on its standard input. Each
 * Shell instance owns its own folder and farm, written in the constructor, so tests never share
 * farm state. Tests call WriteFile to place scripts or .dwp files beside the farm, Run to drive
 * the program, and Farm or Read afterwards to see what the program saved back to farm.xml. The bin
 * folder is found once per process by walking up from the test assembly's base directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Sharepoint.Console.Tests
{
    /// <summary>
    /// Starts bin/SharepointConsole.exe as the README does, on a farm file written to a temp folder.
    /// </summary>
    internal sealed class Shell
    {
        /// <summary>
        /// Public so tests can match the IDs that commands print against a known site or web; the
        /// same values are spliced into SampleFarm below.
        /// </summary>
        public const string SiteId = "11111111-0000-0000-0000-000000000001";
        public const string RootWebId = "22222222-0000-0000-0000-000000000001";
        public const string TeamWebId = "22222222-0000-0000-0000-000000000002";
        public const string DocsWebId = "22222222-0000-0000-0000-000000000003";
        public const string ProjectsWebId = "22222222-0000-0000-0000-000000000004";
        private const string Propset = "00130329-0000-0130-c000-000000131346";

        /// <summary>
        /// Spliced verbatim into both the root web and the team web, so each of those two webs
        /// holds its own Lists/Tasks list with identical views and content types.
        /// </summary>
        private const string TaskList =
@"<List Url='Lists/Tasks'>
        <View Name='All Tasks' DefaultView='true' />
        <View Name='My Tasks' DefaultView='false' />
        <ContentType Name='Item' DisplayFormUrl='' EditFormUrl='' NewFormUrl='' />
        <ContentType Name='Task' DisplayFormUrl='' EditFormUrl='' NewFormUrl='' />
      </List>";

        /// <summary>
        /// The nesting gives four webs: the root, team under it, docs under team, and projects
        /// under the root. The root web's default.aspx holds part g_1 titled Regions and part g_2
        /// titled Region Tasks.
        /// </summary>
        private const string SampleFarm =
@"<Farm>
  <Site Url='http://intranet' ID='" + SiteId + @"'>
    <Web Url='http://intranet' ID='" + RootWebId + @"'>
      " + TaskList + @"
      <Page Url='default.aspx'>
        <WebPart ID='g_1' Title='Regions' Type='Stubs.WebParts.ProviderWebPart, Microsoft.SharePoint' ZoneID='Left' ZoneIndex='0' />
        <WebPart ID='g_2' Title='Region Tasks' Type='Stubs.WebParts.ConsumerWebPart, Microsoft.SharePoint' ZoneID='Right' ZoneIndex='0' />
      </Page>
      <Web Url='http://intranet/team' ID='" + TeamWebId + @"'>
        " + TaskList + @"
        <Web Url='http://intranet/team/docs' ID='" + DocsWebId + @"' />
      </Web>
      <Web Url='http://intranet/projects' ID='" + ProjectsWebId + @"' />
    </Web>
    <Search>
      <Category Name='SharePoint'>
        <CrawledProperty Name='ows_Region' Propset='" + Propset + @"' VariantType='31' IsMappedToContents='false' />
      </Category>
      <Category Name='Office'>
        <CrawledProperty Name='Author' Propset='" + Propset + @"' VariantType='31' IsMappedToContents='false' />
      </Category>
      <ManagedProperty Name='Region' PID='400' ManagedType='Text'>
        <Mapping CrawledPropertyName='ows_Region' Propset='" + Propset + @"' VariantType='31' />
      </ManagedProperty>
    </Search>
  </Site>
</Farm>";

        /// <summary>
        /// Static, so it is resolved once when the type is first used and shared by every instance.
        /// </summary>
        private static readonly string bin = findBin(AppDomain.CurrentDomain.BaseDirectory);
        /// <summary>
        /// A new GUID per instance keeps tests that run side by side out of each other's folders.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "spconsole-" + Guid.NewGuid());
        public readonly string FarmPath;
        /// <summary>
        /// The folder the shell starts from.
        /// </summary>
        public string ShellFolder = bin;

        /// <summary>
        /// The farm is written before any Run, so each test starts from the same farm text and can
        /// compare the file against it afterwards.
        /// </summary>
        public Shell()
        {
            Directory.CreateDirectory(Folder);
            FarmPath = Path.Combine(Folder, "farm.xml");
            File.WriteAllText(FarmPath, SampleFarm);
        }

        public XDocument Farm
        {
            // Loads the file on every access instead of caching it, so a read after Run sees what
            // the program saved.
            get { return XDocument.Load(FarmPath); }
        }

        /// <summary>
        /// An attribute of the named child element in the web, as the farm file holds it now.
        /// </summary>
        public string Read(string webUrl, string element, string name, string attribute)
        {
            return Farm.Descendants("Web").First(w => (string)w.Attribute("Url") == webUrl)
                .Elements("List").Elements(element).First(e => (string)e.Attribute("Name") == name)
                .Attribute(attribute).Value;
        }

        public string WriteFile(string name, string text)
        {
            // The folder is also the program's working directory, so a script can name these files
            // relatively; the full path is returned for passing as an argument.
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Types the lines on standard input, with an optional script as the program's argument,
        /// and returns all that is printed.
        /// </summary>
        public string Run(string input, string script = null)
        {
            // The exe path and the script path are each wrapped in double quotes so a folder or
            // file name with spaces stays one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(ShellFolder, "SharepointConsole.exe") + "\"" + (script == null ? "" : " \"" + script + "\""));
            // Redirecting the standard streams requires UseShellExecute to be false.
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.WorkingDirectory = Folder;
            // Makes mono resolve file paths case-insensitively and accept backslash separators.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["SHAREPOINT_FARM"] = FarmPath;
            using (Process process = Process.Start(info))
            {
                // Closing input after writing marks its end, so a program that reads past the last
                // typed line gets end of input instead of waiting.
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                // Output is drained before WaitForExit; waiting first could stall if the program
                // filled the output pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        private static string findBin(string folder)
        {
            // Tests the starting folder itself, then each parent in turn.
            while (!File.Exists(Path.Combine(folder, "bin", "SharepointConsole.exe")))
            {
                // TrimEnd drops a trailing slash, which BaseDirectory usually has, because
                // GetDirectoryName("/a/b/") returns "/a/b" and the loop would not climb. If no
                // ancestor holds bin/SharepointConsole.exe, the climb reaches the root and ends in
                // an exception.
                folder = Path.GetDirectoryName(folder.TrimEnd('/'));
            }
            return Path.Combine(folder, "bin");
        }
    }
}
