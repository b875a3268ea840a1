/*
 * Drives the console end to end through Shell, on a fresh farm per test, and checks the printed
 * transcript for the shell's own behaviour: start-up, scripts, prompt modes, recursion over
 * subwebs, quoting, connecting, navigating and add-in commands. Each test types a whole session
 * ending in exit and then looks for substrings in all that was printed. Because the prompt is
 * printed before each typed line is handled, two messages joined by "Sharepoint>" show that they
 * answered consecutive input lines.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Sharepoint.Console.Tests
{
    /// <summary>
    /// What the shell does itself: start, scripts, prompt, recursion, quoting, connection and
    /// add-ins.
    /// </summary>
    public class ShellTests
    {
        private static int count(string output, string text)
        {
            // Escape makes the text match literally, so the dots in a URL carry no regex meaning;
            // Matches counts occurrences that do not overlap.
            return Regex.Matches(output, Regex.Escape(text)).Count;
        }

        [Fact]
        public void StartShowsHeaderLoadsAddInsAndExitEnds()
        {
            string output = new Shell().Run("exit\n");

            Assert.StartsWith("Sharepoint Console Version", output);
            // Started from the default bin folder, the program prints "loading " five times.
            Assert.Equal(5, count(output, "loading "));
            // exit prints nothing, so the transcript ends on the prompt it was typed at.
            Assert.EndsWith("Sharepoint>", output);
        }

        [Fact]
        public void StartWithoutPluginFolderRunsTheBuiltInCommands()
        {
            Shell shell = new Shell();
            string folder = Path.Combine(shell.Folder, "app");
            Directory.CreateDirectory(folder);
            // Only the executable and the library beside it are copied, so the new folder holds no
            // add-ins to load.
            foreach (string file in new[] { "SharepointConsole.exe", "Microsoft.SharePoint.dll" })
            {
                File.Copy(Path.Combine(shell.ShellFolder, file), Path.Combine(folder, file));
            }
            shell.ShellFolder = folder;

            // With no add-ins loaded, DemoAddIn gets "Invalid command" right after the connection
            // message.
            string output = shell.Run("Connect http://intranet\nDemoAddIn\nexit\n");

            Assert.DoesNotContain("loading ", output);
            Assert.Contains("Connected to http://intranet\nSharepoint>Invalid command", output);
        }

        [Fact]
        public void ScriptLinesAreEchoedAndExitInScriptEndsTheProgram()
        {
            Shell shell = new Shell();
            string inner = shell.WriteFile("inner.txt", "GetActiveSiteGuid\n");
            // main.txt runs inner.txt from inside itself, then exits before its own last line, so
            // the typed stdin lines are never read.
            string script = shell.WriteFile("main.txt", "Connect http://intranet\nrun " + inner + "\nexit\nDemoAddIn\n");

            string output = shell.Run("DemoAddIn\nexit\n", script);

            // Script lines are echoed before their output.
            Assert.Contains("Connect http://intranet\nConnected to http://intranet\n", output);
            Assert.Contains("GetActiveSiteGuid\n" + Shell.SiteId, output);
            // No "Hello" shows that neither the DemoAddIn after exit in the script nor the typed
            // DemoAddIn ran.
            Assert.DoesNotContain("Hello", output);
            Assert.DoesNotContain("Unknow error", output);
        }

        [Fact]
        public void PromptShowsNothingTheSiteOrTheWeb()
        {
            // Connected to the team subweb: web mode shows that web's URL, site mode shows the
            // site URL, standard restores "Sharepoint", and an unknown mode prints usage.
            string output = new Shell().Run("Connect http://intranet/team\nprompt web\nprompt site\nprompt standard\nprompt other\nexit\n");

            Assert.Contains("Sharepoint>http://intranet/team>http://intranet>Sharepoint>Usage: Prompt Standard/Site/Web", output);
        }

        [Fact]
        public void RecursiveRunsInEverySubwebAndRefusesNonRecursiveCommands()
        {
            // The two recursive lines before Connect fail, one for a missing command and one for a
            // missing connection, yet the session goes on.
            string output = new Shell().Run("recursive\nrecursive GetActiveWebGuid\nConnect http://intranet\nrecursive GetActiveWebGuid\nrecursive GetActiveSiteGuid\nexit\n");

            // Without a command or a connection, the shell goes on to the next line.
            Assert.Contains("Invalid command\nSharepoint>Not connected\nSharepoint>Connected", output);

            // Each of the four web IDs, the nested docs web included, is printed exactly once
            // across the transcript.
            foreach (string id in new[] { Shell.RootWebId, Shell.TeamWebId, Shell.DocsWebId, Shell.ProjectsWebId })
            {
                Assert.Equal(1, count(output, id));
            }
            Assert.Equal(1, count(output, Shell.SiteId));
            // Counts cover the whole transcript, so they include output from every earlier line.
            Assert.Equal(3, count(output, "Recursive call not allowed"));
        }

        [Fact]
        public void QuotedArgumentIsOneArgument()
        {
            Shell shell = new Shell();
            // The file name contains a space, so it must be quoted to stay one argument.
            string script = shell.WriteFile("my script.txt", "DemoAddIn\n");

            // The second run leaves its quote open.
            string output = shell.Run("run \"" + script + "\"\nrun \"" + script + "\nexit\n");

            Assert.Contains("Hello, you execute a command from an addin", output);
            // An unclosed quote runs to the end of the line, so the name keeps its quote.
            Assert.Contains("File not found.", output);
            Assert.DoesNotContain("Invalide number of arguments", output);
        }

        [Fact]
        public void ConnectOpensTheWebOfTheUrlAndDisconnectReleasesIt()
        {
            string output = new Shell().Run("Connect http://nowhere\nConnect http://intranet/team\nGetActiveWebGuid\nDisconnect\nDisconnect\nexit\n");

            Assert.Contains("Connection failed", output);
            // Connecting to a subweb URL makes that subweb the active web, not the site's root
            // web.
            Assert.Contains("Connected to http://intranet/team\nSharepoint>" + Shell.TeamWebId, output);
            Assert.Contains("Disconected\nSharepoint>Already disconected", output);
        }

        [Fact]
        public void ActiveGuidsNeedAConnection()
        {
            string output = new Shell().Run("GetActiveWebGuid\nConnect http://intranet\nGetActiveSiteGuid\nGetActiveWebGuid\nexit\n");

            Assert.Contains("Sharepoint>Not connected", output);
            // Once connected, the site ID and the root web ID come on consecutive prompts.
            Assert.Contains(Shell.SiteId + "\nSharepoint>" + Shell.RootWebId, output);
        }

        [Fact]
        public void NavigateChangesTheActiveWeb()
        {
            // Navigate takes a relative name; after a failed Navigate, GetActiveWebGuid prints the
            // projects ID again, so the active web is kept.
            string output = new Shell().Run("Navigate projects\nConnect http://intranet\nNavigate projects\nGetActiveWebGuid\nNavigate http://intranet/nowhere\nGetActiveWebGuid\nexit\n");

            Assert.Contains("No opened connection", output);
            Assert.Contains("Active site is projects\nSharepoint>" + Shell.ProjectsWebId, output);
            Assert.Contains("Web site doesn't exist\nSharepoint>" + Shell.ProjectsWebId, output);
        }

        [Fact]
        public void AddInCommandRunsAndUnknownCommandIsRefused()
        {
            // Typed in lower case, the add-in command still runs.
            string output = new Shell().Run("demoaddin\nNoSuchCommand\nexit\n");

            Assert.Contains("Hello, you execute a command from an addin", output);
            Assert.Contains("Invalid command", output);
        }
    }
}
