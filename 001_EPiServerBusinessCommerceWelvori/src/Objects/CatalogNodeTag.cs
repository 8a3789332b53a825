/*
 * A community tag for a catalog node, named by the prefix plus the node id in invariant digits,
 * e.g. 42 gives catalognodeid_42.
 */
using System.Globalization;
using System.Web;
using EPiServer.Common.Tags;
using EPiServer.Business.Commerce.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Objects {
    public class CatalogNodeTag : Tag {
        public const string Prefix = "catalognodeid_";
        public CatalogNodeTag() {
        }
        public CatalogNodeTag(int catalogNodeId) : base( Prefix + catalogNodeId.ToString( CultureInfo.InvariantCulture ) ) {
        }
    }
}
