/*
 * Carries a meta-class and a meta-field to event handlers; both are fixed at construction and may
 * be null.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    public class MetaFieldEventArgs : EventArgs
    {
        private MetaClass _mc;
        private MetaField _mf;


        public MetaFieldEventArgs(MetaClass mc, MetaField mf)
        {
            _mc = mc;
            _mf = mf;
        }

        public MetaClass MetaClass
        {
            get { return _mc; }
        }

        public MetaField MetaField
        {
            get { return _mf; }
        }
    }
}
