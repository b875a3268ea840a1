/*
 * Prompt styles: fixed text, the connected site's URL, or the connected web's URL.
 */
using System;

namespace Sharepoint.Console
{
    public enum Prompt
    {
        Standard,
        Site,
        Web
    }
}
