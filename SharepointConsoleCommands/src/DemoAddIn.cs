/*
 * A command derived from BaseCommande that returns one fixed message whatever arguments it
 * receives.
 */
using System;
using Sharepoint.Console;
using Sharepoint.Console.Commands;

namespace Sharepoint.Console.Commands
{
    public class DemoAddIn : BaseCommande
    {
        public override string Execute(string[] args)
        {
            // Since args is never read, any input, even null, yields this same string.
            return "Hello, you execute a command from an addin";
        }
    }
}
