/*
 * Holds one comparison row: a title, an EqualValues flag and an attribute list created with each
 * instance, which callers fill but cannot replace.
 */
using System.Collections.ObjectModel;
using System.Web;

namespace EPiServer.Business.Commerce.Welvoria.Objects {
    public class CompareFeature {
        public string Title { get; set; }
        public bool EqualValues { get; set; }
        public Collection<string> Attributes {
            get { return _attributes; }
        }
        private Collection<string> _attributes = new Collection<string>();
    }
}
