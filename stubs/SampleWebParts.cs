// Stand-in: two sample web parts in place of a server's own (see the README).
using System.Web.UI.WebControls.WebParts;

namespace Stubs.WebParts
{
    /// <summary>
    /// What the two sample parts exchange through their connection.
    /// </summary>
    public interface IRegion
    {
        string Region { get; }
    }

    public class ProviderWebPart : WebPart, IRegion
    {
        public string Region
        {
            get { return this.Title; }
        }

        [ConnectionProvider("Region", "RegionProvider")]
        public IRegion GetRegion()
        {
            return this;
        }
    }

    public class ConsumerWebPart : WebPart
    {
        private IRegion region;

        [ConnectionConsumer("Region", "RegionConsumer")]
        public void SetRegion(IRegion region)
        {
            this.region = region;
        }
    }
}
