// Stand-in for the System.Web web part types that Mono's run time lacks (see the README).
using System.Collections.Generic;

namespace System.Web.UI.WebControls.WebParts
{
    public class ProviderConnectionPointCollection : List<ProviderConnectionPoint>
    {
    }

    public class ConsumerConnectionPointCollection : List<ConsumerConnectionPoint>
    {
    }
}
