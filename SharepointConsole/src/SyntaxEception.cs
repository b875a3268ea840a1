/*
 * Exception that carries the correct syntax alongside the error; the shell prints only Message
 * when it catches one.
 */
using System;

namespace Sharepoint.Console
{
    class SyntaxEception : Exception
    {
        private string syntax;

        public string Syntax
        {
            get { return this.syntax; }
            set { this.syntax = value; }
        }

        public SyntaxEception(string error, string goodSyntax)
            : base(error)
        {
            this.syntax = goodSyntax;
        }
    }
}
