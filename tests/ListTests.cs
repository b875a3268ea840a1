/*
 * Feeds the list commands to Shell.Run as newline-separated scripts that end in exit. Then checks
 * the printed replies and the View and ContentType attributes that Shell.Read fetches by web URL,
 * element, name and attribute.
 */
using System.IO;
using Xunit;

namespace Sharepoint.Console.Tests
{
    /// <summary>
    /// ChangeDefaultView, ChangeDisplayUrl, ChangeEditUrl and ChangeNewUrl on the farm file.
    /// </summary>
    public class ListTests
    {
        private const string Root = "http://intranet";

        [Fact]
        public void ChangeDefaultViewMovesTheDefault()
        {
            Shell shell = new Shell();

            // Lower-case "my tasks" still picks the view My Tasks, because view names are matched
            // ignoring case.
            string output = shell.Run("Connect http://intranet\nChangeDefaultView Lists/Tasks \"my tasks\"\nexit\n");

            Assert.Contains("Default view updated", output);
            Assert.Equal("true", shell.Read(Root, "View", "My Tasks", "DefaultView"));
            // All Tasks losing its flag shows that saving one default view clears the others in
            // that list.
            Assert.Equal("false", shell.Read(Root, "View", "All Tasks", "DefaultView"));
        }

        [Fact]
        public void FormUrlsAreSetOnTheNamedContentTypeOrOnItem()
        {
            Shell shell = new Shell();

            string output = shell.Run("Connect http://intranet\nChangeDisplayUrl Lists/Tasks display.aspx Task\nChangeEditUrl Lists/Tasks edit.aspx\nChangeNewUrl Lists/Tasks new.aspx Task\nexit\n");

            Assert.Contains("Display form updated\nSharepoint>Edit form updated\nSharepoint>New form updated", output);
            Assert.Equal("display.aspx", shell.Read(Root, "ContentType", "Task", "DisplayFormUrl"));
            // ChangeEditUrl was given no content type, so the URL lands on Item and Task keeps no
            // EditFormUrl value.
            Assert.Equal("edit.aspx", shell.Read(Root, "ContentType", "Item", "EditFormUrl"));
            Assert.Equal("", shell.Read(Root, "ContentType", "Task", "EditFormUrl"));
            Assert.Equal("new.aspx", shell.Read(Root, "ContentType", "Task", "NewFormUrl"));
        }

        [Fact]
        public void UnknownViewOrContentTypePrintsAnErrorAndChangesNothing()
        {
            Shell shell = new Shell();
            string before = File.ReadAllText(shell.FarmPath);

            string output = shell.Run("Connect http://intranet\nChangeDefaultView Lists/Tasks Nothing\nChangeEditUrl Lists/Tasks edit.aspx Nothing\nexit\n");

            // An unknown view throws an ArgumentException built without a message, whose default
            // text is the first error. An unknown content type comes back null, and using it gives
            // the NullReferenceException text.
            Assert.Contains("Connected to http://intranet\nSharepoint>Value does not fall within the expected range.\nSharepoint>Object reference not set", output);
            // The farm file is unchanged byte for byte, so neither failed command saved anything.
            Assert.Equal(before, File.ReadAllText(shell.FarmPath));
        }

        [Fact]
        public void RecursiveChangeDefaultViewChangesTheListInSubwebs()
        {
            Shell shell = new Shell();

            string output = shell.Run("Connect http://intranet\nrecursive ChangeDefaultView Lists/Tasks \"My Tasks\"\nexit\n");

            Assert.Equal("true", shell.Read(Root, "View", "My Tasks", "DefaultView"));
            // The recursive prefix also reaches the Tasks list of the team subweb.
            Assert.Equal("true", shell.Read("http://intranet/team", "View", "My Tasks", "DefaultView"));
            Assert.Equal("false", shell.Read("http://intranet/team", "View", "All Tasks", "DefaultView"));
        }
    }
}
