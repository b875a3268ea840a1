/*
 * Base class for commands that may run inside Recursive; its constructor only turns on the
 * inherited recursion flag.
 */
using System;

namespace Sharepoint.Console.Commands
{
    public abstract class RecursiveBaseCommande : BaseCommande
    {
        public RecursiveBaseCommande()
            : base()
        {
            this.isRecursionAllowed = true;
        }
    }
}
