/*
 * The contract the shell relies on: it sets SharepointConnection, checks IsRecursionAllowed, then
 * calls Execute with every token, the command name at index zero.
 */
using System;
using Microsoft.SharePoint;

namespace Sharepoint.Console.Commands
{
    interface ISharepointCommande
    {
        Connection SharepointConnection { get; set; }
        string ShortHelp { get; }
        string LongHelp { get; }
        bool IsRecursionAllowed { get; }
        string Execute(string[] args);
    }
}
