using System;
using System.Reflection;
using System.Collections.Specialized;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.StsAdm
{
    internal class StsAdmExtensionEncapsulation : BaseCommande
    {
        private object stsAdmCmd;
        private string cmdName;

        /// <summary>
        /// The name is passed to Run and to the help lookup; recursive sets whether the base
        /// command allows recursion.
        /// </summary>
        public StsAdmExtensionEncapsulation(string name, object cmd, bool recursive)
        {
            this.isRecursionAllowed = recursive;
            this.stsAdmCmd = cmd;
            this.cmdName = name;
        }

        /// <summary>
        /// Execute the command with specified arguments.
        /// </summary>
        /// <param name="args">Array of arguments.</param>
        /// <returns>Command result.</returns>
        public override string Execute(string[] args)
        {
            string resultString;

            StringDictionary dict = new StringDictionary();

            // First entry is the command name, parameters follow as name/value pairs
            for (int i = 1; i < args.Length; i += 2)
            {
                // A last parameter without a value is a flag, and gets an empty value.
                dict.Add(args[i], (i + 1 < args.Length) ? args[i + 1] : "");
            }

            // Get command run method
            Type objType = this.stsAdmCmd.GetType();
            // Run takes the command name, the parameters and an output value.
            object[] runArgs = new object[] { this.cmdName, dict, null };
            // Looks up a public method named Run by name only; if there are several overloads this
            // throws an ambiguous match exception.
            MethodInfo runMethod = objType.GetMethod("Run");

            if (runMethod != null)
            {
                // Execute method
                resultString = "";
                try
                {
                    // Invocation wraps errors from Run in a TargetInvocationException, so the
                    // inner exception carries the real message.
                    runMethod.Invoke(this.stsAdmCmd, runArgs);
                    resultString = (string)runArgs[2];
                }
                catch (Exception ex)
                {
                    if (ex.InnerException != null)
                    {
                        resultString = ex.InnerException.Message;
                    }
                    else
                    {
                        resultString = ex.Message;
                    }
                }
                // The result is the output value of Run, or the error; any return value of Run is
                // ignored.
                return resultString;
            }

            return ("Invalid command");
        }

        /// <summary>
        /// Command help.
        /// </summary>
        public override string ShortHelp
        {
            get
            {
                Type objType = this.stsAdmCmd.GetType();

                MethodInfo helpMethod = objType.GetMethod("GetHelpMessage");
                
                if (helpMethod != null)
                {
                    // Execute method
                    object[] args = new object[] { this.cmdName };
                    // Passes the command name so one extension object can describe several
                    // registered commands.
                    return (String)helpMethod.Invoke(this.stsAdmCmd, args);
                }

                return ("Invalid command");
            }
        }
    }
}
