// Stand-in for the System.Web web part types that Mono's run time lacks (see the README).
using System.Collections.Generic;

namespace System.Web.UI.WebControls.WebParts
{
    /// <summary>
    /// A plain List here; the System.Web collection is read-only and also indexed by point ID.
    /// </summary>
    public class ProviderConnectionPointCollection : List<ProviderConnectionPoint>
    {
    }

    public class ConsumerConnectionPointCollection : List<ConsumerConnectionPoint>
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ConnectionProviderAttribute : Attribute
    {
        public ConnectionProviderAttribute(string displayName, string id)
        {
            this.DisplayName = displayName;
            this.ID = id;
        }

        public string DisplayName { get; private set; }

        public string ID { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ConnectionConsumerAttribute : Attribute
    {
        public ConnectionConsumerAttribute(string displayName, string id)
        {
            this.DisplayName = displayName;
            this.ID = id;
        }

        public string DisplayName { get; private set; }

        public string ID { get; private set; }
    }
}
