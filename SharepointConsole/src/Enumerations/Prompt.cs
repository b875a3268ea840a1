using System;

namespace Sharepoint.Console.Enumerations
{
    /// <summary>
    /// Available window prompt.
    /// </summary>
    public enum Prompt
    {
        /// <summary>
        /// Standard window without any connection.
        /// </summary>
        Standard = 0,
        /// <summary>
        /// Site collection page context available.
        /// </summary>
        Site = 1,
        /// <summary>
        /// Web page context available.
        /// </summary>
        Web = 2
    }
}
