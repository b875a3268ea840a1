/*
 * Releases the shared connection. Close disposes the web before the site and sets each to null, so
 * later commands see the shell as disconnected. Execute accepts a null argument array, which is
 * how Connect and Program call it, and rejects only extra arguments.
 */
using System;
using Sharepoint.Console;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    public class Disconnect : BaseCommande
    {
        public override string Execute(string[] args)
        {
            if ((args != null) && (args.Length > 1))
            {
                // The shell catches this like any other exception and prints only its message.
                throw new SyntaxEception("Invalid command argument", "Syntax: Disthis.SharepointConnectionect");
            }

            if ((this.SharepointConnection.Web == null) && (this.SharepointConnection.Site == null))
                return "Already disconected";


            Close();

            return "Disconected";
        }

        public void Close()
        {
            if (this.SharepointConnection.Web != null)
            {
                this.SharepointConnection.Web.Dispose();
                this.SharepointConnection.Web = null;
            }

            if (this.SharepointConnection.Site != null)
            {
                this.SharepointConnection.Site.Dispose();
                this.SharepointConnection.Site = null;
            }
        }
    }
}
