// Stand-in for SharePoint's server object model, which no registry serves (see the README).
using System;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// The farm file: the path in SHAREPOINT_FARM, else farm.xml in the program's folder. It is
    /// loaded once per process and saved after each change.
    /// </summary>
    internal static class Farm
    {
        private static XDocument document;

        private static string Path
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("SHAREPOINT_FARM");
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "farm.xml");
                }
                return path;
            }
        }

        public static XElement Root
        {
            get
            {
                if (document == null)
                {
                    document = XDocument.Load(Path);
                }
                return document.Root;
            }
        }

        public static void Save()
        {
            document.Save(Path);
        }

        /// <summary>
        /// Names are case-insensitive on lookup.
        /// </summary>
        public static bool Is(XElement element, string attribute, string value)
        {
            return string.Equals((string)element.Attribute(attribute), value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True when url is root itself or a URL below it.
        /// </summary>
        public static bool IsUnder(string url, string root)
        {
            url = url.TrimEnd('/');
            root = root.TrimEnd('/');
            return string.Equals(url, root, StringComparison.OrdinalIgnoreCase)
                || url.StartsWith(root + "/", StringComparison.OrdinalIgnoreCase);
        }
    }
}
