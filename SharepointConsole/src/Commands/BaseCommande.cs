/*
 * Abstract base for the commands. It gives each command the Connection slot that the shell fills
 * before calling Execute, default help texts, and a recursion flag. The flag stays false unless a
 * subclass sets the protected field. Program reads IsRecursionAllowed to refuse such commands
 * inside a Recursive call.
 */
using System;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    public abstract class BaseCommande : ISharepointCommande
    {
        private Connection sharepointConnection;
        protected bool isRecursionAllowed = false;

        #region ISharepointCommande Members

        public Connection SharepointConnection
        {
            get
            {
                return this.sharepointConnection;
            }
            set
            {
                this.sharepointConnection = value;
            }
        }

        public abstract string Execute(string[] args);

        public virtual string ShortHelp
        {
            get { return "Help not available"; }
        }

        public virtual string LongHelp
        {
            get { return "Help not available"; }
        }

        public virtual string Syntax
        {
            get { return "Help not available"; }
        }

        public bool IsRecursionAllowed
        {
            get { return this.isRecursionAllowed; }
        }

        #endregion
    }
}
