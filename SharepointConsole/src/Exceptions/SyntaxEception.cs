using System;

namespace Sharepoint.Console.Exceptions
{
    /// <summary>
    /// Syntax exception.
    /// </summary>
    internal class SyntaxEception : Exception
    {
        private string syntax;
        /// <summary>
        /// Get good syntax of the command.
        /// </summary>
        public string Syntax
        {
            get { return syntax; }
            set { syntax = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="error">Error message.</param>
        public SyntaxEception(string error, string goodSyntax)
            : base(error)
        {
            this.syntax = goodSyntax;
        }
    }
}
