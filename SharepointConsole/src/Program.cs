/*
 * Interactive shell for the SharePoint commands. Each input line is split into tokens, and the
 * first token selects either a keyword handled here (exit, prompt, run, recursive) or a command
 * class found by name. That class then runs against a Connection. Classes are looked up, ignoring
 * case, in the Sharepoint.Console.Commands namespace first, then in plug-in DLLs loaded at start
 * from a plugin folder beside the executable. Scripts feed their lines back through run. Recursive
 * re-runs a line in each subweb with a temporary Connection, while isRecursing blocks commands
 * that forbid recursion. Main's finally block disconnects the shared connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Linq;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console
{
    class Program
    {

        /// <summary>
        /// Marker that holds the place of each space inside double quotes while a line is split on
        /// spaces. A literal %32% typed by the user is also turned into a space afterwards.
        /// </summary>
        private const string SPACE_REPLACEMENT_VALUE = "%32%";
        /// <summary>
        /// Session connection that top-level commands and scripts use; Connect fills it and
        /// Disconnect empties it.
        /// </summary>
        private static Connection sharepointConnection = new Connection();
        /// <summary>
        /// True while Recursive runs a line in a subweb; executeCommand then refuses commands whose
        /// IsRecursionAllowed is false. promptAndExecute clears it before each typed line.
        /// </summary>
        private static bool isRecursing = false;
        private static Prompt promptType = Prompt.Standard;
        /// <summary>
        /// Assemblies from the plugin folder, searched in load order when a name matches no
        /// built-in command.
        /// </summary>
        private static List<Assembly> plugins = new List<Assembly>();
        /// <summary>
        /// With one argument, runs that file as a script first, then enters the interactive loop.
        /// An exit inside the script ends the program.
        /// </summary>
        static void Main(string[] args)
        {

            bool notExitRequested = true;

            try
            {
                writeConsoleHeader();

                // With more than one argument, the usage is printed and the loop is skipped; the
                // finally block still runs Disconnect.
                if (args.Length > 1)
                {
                    System.Console.WriteLine("Invalide number of arguments. Syntaxe: SharepointConsole ['filename']");
                }
                else
                {
                    // Plug-ins are loaded before the startup script, so the script's lines can use
                    // plug-in commands.
                    loadPlugIn();

                    if (args.Length == 1)
                    {
                        // run returns true when exit was requested. Negated, that becomes the loop
                        // flag, so an exit in the script skips the interactive loop.
                        notExitRequested = !run(string.Format("Run {0}", args[0]), sharepointConnection);
                    }

                    while (notExitRequested)
                    {
                        promptAndExecute(out notExitRequested);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions that escape the handling inside run land here. The message is
                // shown and the program waits for Enter before the finally block disconnects.
                UnrecoverableErrorHandling(ex);
            }
            finally
            {
                ISharepointCommande cmd = new Disconnect();
                cmd.SharepointConnection = sharepointConnection;
                cmd.Execute(null);
            }
        }

        private static void loadPlugIn()
        {
            // CodeBase is a URI, so it is converted to a local path before its directory is taken.
            string location = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

            // Without a plugin folder the shell runs with its built-in commands only.
            if (!System.IO.Directory.Exists(string.Format("{0}\\plugin", location)))
                return;
            // Every .dll in the folder is loaded. A file that is not a loadable assembly throws
            // out of Main into UnrecoverableErrorHandling.
            foreach (var f in System.IO.Directory.GetFiles(string.Format("{0}\\plugin", location), "*.dll"))
            {
                System.Console.WriteLine(string.Format("loading {0}", f));
                plugins.Add(Assembly.LoadFrom(f));
            }
        }

        private static void UnrecoverableErrorHandling(Exception ex)
        {
            System.Console.WriteLine(ex.Message);
            System.Console.WriteLine("");
            System.Console.WriteLine("Unknow error. Application must shutdown");
            System.Console.WriteLine("Press enter to close application");
            System.Console.ReadLine();
        }

        private static string promptAndExecute(out bool notExitResuested)
        {
            // Site and Web prompts show the connected URL and fall back to the fixed text when
            // nothing is connected.
            switch (promptType)
            {

                case Prompt.Site:
                    if (sharepointConnection.Site != null)
                    {
                        System.Console.Write(string.Format("{0}>", sharepointConnection.Site.Url));
                    }
                    else
                    {
                        System.Console.Write("Sharepoint>");
                    }
                    break;
                case Prompt.Web:
                    if (sharepointConnection.Web != null)
                    { 
                        System.Console.Write(string.Format("{0}>", sharepointConnection.Web.Url));
                    }
                    else
                    {
                        System.Console.Write("Sharepoint>"); 
                    }
                    break;
                default:
                    System.Console.Write("Sharepoint>");
                    break;
            }

            // Each typed line starts as a top-level call, whatever an earlier Recursive left
            // behind.
            isRecursing = false;
            string cmdString = System.Console.ReadLine();
            // At the end of input ReadLine returns null, which ends the loop as exit does.
            notExitResuested = (cmdString != null) && !run(cmdString, sharepointConnection);

            return cmdString;
        }

        private static void writeConsoleHeader()
        {
            System.Console.WriteLine(string.Format("Sharepoint Console Version {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()));
            System.Console.WriteLine("Http://tools.example");
            System.Console.WriteLine("");
            System.Console.WriteLine("Copyright John Sample (2009)");
            System.Console.WriteLine("");
            System.Console.WriteLine("This software is distributed under Microsoft Reciprocal License (Ms-RL)");
            System.Console.WriteLine("No warranty of any kind are offered with this software.");
            System.Console.WriteLine("You use it at your own risks. Read term of license before using it.");
            System.Console.WriteLine("");
        }

        private static bool run(string cmdString, Connection conn)
        {
            bool exitResquested = false;
            // An empty or all-space line yields no tokens and is ignored. The method returns true
            // only for exit, typed directly or reached through a script.
            string[] cmdArgs = splitArgs(cmdString);

            if (cmdArgs.Length == 0)
            {
                return exitResquested;
            }

            // Keywords are matched ignoring case and are checked before any class lookup, so they
            // take precedence over classes of the same name.
            switch (cmdArgs[0].ToLower())
            {
                case "exit":
                    exitResquested = exitApplicationRequest(conn);
                    break;
                case "prompt":
                    promptChange(cmdArgs);
                    break;
                case "run":
                    // The script's exit result is passed up so the caller stops too.
                    exitResquested = executeScript(conn, cmdArgs); 
                    break;
                case "recursive":
                    // The whole original line is passed on, because each subweb re-runs it with
                    // Recursive still in front. The result is discarded, so an exit inside
                    // Recursive does not end the session.
                    callRecursion(cmdString, conn, cmdArgs);
                    break;
                default:
                    executeCommand(conn, cmdArgs);
                    break;
            }

            return exitResquested;
        }

        private static void callRecursion(string cmdString, Connection conn, string[] cmdArgs)
        {
            #region init array
            // Drops the keyword: Recursive GetActiveWebGuid becomes the single token
            // GetActiveWebGuid.
            string[] args = new string[cmdArgs.Length - 1];
            for (int i = 0; i < cmdArgs.Length - 1; i++)
            {
                args[i] = cmdArgs[i + 1];
            }
            #endregion

            // A bare Recursive has no command to run.
            if (args.Length == 0)
            {
                System.Console.WriteLine("Invalid command");
                return;
            }

            //Execute the command in current context
            executeCommand(conn, args);

            //We execute the command in child webs, which need a current web
            if (conn.Web == null)
                return;
            // GetSubwebsForCurrentUser lists only direct children. Deeper levels are reached
            // because run meets Recursive again in each child, so the walk is depth first.
            foreach (Microsoft.SharePoint.SPWeb web in conn.Web.GetSubwebsForCurrentUser())
            {
                // Set again for each subweb, since a nested call clears it on return.
                isRecursing = true;
                Connection recursiveConn = new Connection();
                recursiveConn.Site = web.Site;
                recursiveConn.Web = web;

                run(cmdString, recursiveConn);
                // The site is the one of the current connection, so only the subweb is released.
                web.Dispose();
            }
            isRecursing = false;
        }

        private static void promptChange(string[] cmdArgs)
        {
            // With no style word, or an unknown one, the usage is printed and the current style
            // stays.
            if (cmdArgs.Length > 1)
            {
                switch (cmdArgs[1].ToLower())
                {
                    case "standard":
                        promptType = Prompt.Standard;
                        break;
                    case "site":
                        promptType = Prompt.Site;
                        break;
                    case "web":
                        promptType = Prompt.Web;
                        break;
                    default:
                        System.Console.WriteLine("Usage: Prompt Standard/Site/Web");
                        break;
                }
            }
            else
            {
                System.Console.WriteLine("Usage: Prompt Standard/Site/Web");
            }
        }

        private static bool exitApplicationRequest(Connection conn)
        {
            // Disconnects the connection passed in and always returns true; run's callers decide
            // whether that ends the session.
            disconnectBeforeExit(conn);
            return true;
        }

        private static string[] splitArgs(string cmdString)
        {
            char[] space = new char[] { ' ' };
            string stringDelimiter = "\"";

            // Lines without double quotes are split on spaces directly. Empty entries are dropped,
            // so repeated spaces do not create empty arguments.
            if (cmdString.Contains(stringDelimiter))
            {
                // Example: AddWebPart "My Page.aspx" x becomes AddWebPart "My%32%Page.aspx" x,
                // splits into three tokens, and is restored to AddWebPart, My Page.aspx and x.
                StringBuilder tempCmdString = prepareStringToBeSplit(cmdString, stringDelimiter);

                var res = tempCmdString.ToString().Split(space, StringSplitOptions.RemoveEmptyEntries);

                restoreArgsOriginalValue(res);

                return res;
            }
            else
            {
                return cmdString.Split(space, StringSplitOptions.RemoveEmptyEntries);
            }


        }

        /// <summary>
        /// Copies text outside quotes unchanged, and copies each quoted span, quotes included, with
        /// its spaces replaced by the marker. An unmatched last quote protects everything up to the
        /// end of the line.
        /// </summary>
        private static StringBuilder prepareStringToBeSplit(string cmdString, string stringDelimiter)
        {
            StringBuilder tempCmdString = new StringBuilder();
            //We replace all space char between delimeter by a temporary value
            int nextDoubleQuote = 0;
            int indexOfFirstDouble = cmdString.IndexOf(stringDelimiter, nextDoubleQuote);
            while (indexOfFirstDouble != -1)
            {
                tempCmdString.Append(cmdString.Substring(nextDoubleQuote, indexOfFirstDouble - nextDoubleQuote));
                nextDoubleQuote = indexOfFirstDouble;
                indexOfFirstDouble = cmdString.IndexOf(stringDelimiter, nextDoubleQuote + 1);
                if (indexOfFirstDouble != -1)
                {
                    tempCmdString.Append(cmdString.Substring(nextDoubleQuote, indexOfFirstDouble + 1 - nextDoubleQuote).Replace(" ", SPACE_REPLACEMENT_VALUE));
                    nextDoubleQuote = indexOfFirstDouble + 1;
                    indexOfFirstDouble = cmdString.IndexOf(stringDelimiter, nextDoubleQuote);
                }
                else
                {
                    tempCmdString.Append(cmdString.Substring(nextDoubleQuote).Replace(" ", SPACE_REPLACEMENT_VALUE)); 
                    // Moving to the end leaves nothing for the trailing Append, and the loop stops
                    // because the index is already -1.
                    nextDoubleQuote = cmdString.Length;
                }
            }

            // Appends whatever follows the last closing quote.
            tempCmdString.Append(cmdString.Substring(nextDoubleQuote));
            return tempCmdString;
        }

        private static void restoreArgsOriginalValue(string[] cmdArgs)
        {
            for (int i = 0; i < cmdArgs.Length; i++)
            {
                cmdArgs[i] = cmdArgs[i].Replace(SPACE_REPLACEMENT_VALUE, " ");
                // Quotes are removed only when a token both starts and ends with one; x"b c" keeps
                // its quotes because it starts with x.
                if (cmdArgs[i].StartsWith("\"") && cmdArgs[i].EndsWith("\""))
                {
                    cmdArgs[i] = cmdArgs[i].Substring(1, cmdArgs[i].Length - 2);
                }

            }
        }

        private static void executeCommand(Connection conn, string[] cmdArgs)
        {
            ISharepointCommande cmd;
            // Looks in the built-in namespace first, then in the plug-ins.
            Type type = getType(cmdArgs);

            if (type == null)
            {
                System.Console.WriteLine("Invalid command");
                return;
            }

            // A type that does not implement the interface is ignored without any message.
            if (ISharepointCommandImplemented(type))
            {
                try
                {
                    // Needs a public parameterless constructor. A new instance is made for each
                    // line, so a command keeps no state between lines except through the
                    // connection.
                    cmd = (ISharepointCommande)Activator.CreateInstance(type);

                    if (isRecursing && !cmd.IsRecursionAllowed)
                    {
                        System.Console.WriteLine("Recursive call not allowed");
                    }
                    else
                    {
                        cmd.SharepointConnection = conn;
                        // The returned text is printed. Any exception from Execute, SyntaxEception
                        // included, is caught below and only its message is printed, so a failing
                        // command does not end the loop.
                        System.Console.WriteLine(cmd.Execute(cmdArgs));
                    }
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }
        }

        private static Type getType(string[] cmdArgs)
        {
            // With ignoreCase true, connect finds Connect; throwOnError false gives null instead
            // of an exception. An unqualified name is searched in this assembly and the core
            // library.
            Type cmdType = Type.GetType(string.Format("Sharepoint.Console.Commands.{0}", cmdArgs[0]), false, true);
            if (cmdType == null)
                cmdType = getTypeFromAddIns(cmdArgs, cmdType);

            return cmdType;
        }

        private static Type getTypeFromAddIns(string[] cmdArgs, Type cmdType)
        {
            // Plug-ins are searched in load order and the first match wins. A command class may
            // be in any namespace of its add-in.
            foreach (Assembly assembly in plugins)
            {
                // Matches only the simple class name, ignoring case, across every type in the
                // assembly.
                cmdType = assembly.GetTypes().FirstOrDefault(t => string.Equals(t.Name, cmdArgs[0], StringComparison.OrdinalIgnoreCase));

                if (cmdType != null)
                    return cmdType;
            }

            return null;
        }

        private static bool ISharepointCommandImplemented(Type cmdType)
        {
            foreach (var i in cmdType.GetInterfaces())
            {
                // The interface is matched by its name and namespace strings, not by Type
                // identity.
                if ((i.Name == "ISharepointCommande") && (i.Namespace == "Sharepoint.Console.Commands"))
                {
                    return true;
                }
            }
            return false;
        }

        private static void disconnectBeforeExit(Connection conn)
        {
            ISharepointCommande cmd = new Disconnect();
            cmd.SharepointConnection = conn;
            cmd.Execute(null);
        }

        private static bool executeScript(Connection conn, string[] cmdArgs)
        {
            bool exitResquested = false;
            bool endOfFileReach = false;

            if (cmdArgs.Length == 2)
            {
                if (System.IO.File.Exists(cmdArgs[1]))
                {
                    // FileShare.ReadWrite lets other programs keep the script file open, even for
                    // writing, while it runs.
                    FileStream fs = new FileStream(cmdArgs[1], FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    StreamReader sr = new StreamReader(fs);

                    // Each line is echoed and then run with the same connection. A script can run
                    // another script, and an exit anywhere in that chain stops every level.
                    while (!exitResquested && !endOfFileReach)
                    {
                        string str = sr.ReadLine();
                        if (str == null)
                            endOfFileReach = true;
                        else
                        {
                            System.Console.WriteLine(str);
                            exitResquested = run(str, conn);
                        }
                    }

                    sr.Close();
                    fs.Close();
                }
                else
                {
                    System.Console.WriteLine("File not found.");
                }
            }
            else
            {
                // A path containing spaces must be quoted so it stays a single token.
                System.Console.WriteLine("Invalide number of arguments. Syntaxe: run 'filename'");
            }

            return exitResquested;
        }
    }
}
