/*
 * Describes one change to a keyed collection: a single add, change or remove with its key and old
 * and new values, or a clear that carries the keys it removed. Per-key instances need a non-null
 * key, while clear instances leave Key, OldValue and NewValue null.
 */
using System;
using System.Collections.Generic;
using EPiServer.Framework;

namespace Mediachase.MetaDataPlus
{
	/// <exclude/>
	internal class CollectionChangeEventArgs : EventArgs
	{
        private readonly List<object> _clearedKeys = new List<object>();

        /// <summary>
		/// Initializes a new instance of CollectionChangeEventArgs.
		/// </summary>
		public CollectionChangeEventArgs(ChangeType change, object key, object newValue, object oldValue)
		{
		    Validator.ThrowIfNull(nameof(key), key);
		    Change = change;
		    Key = key;
		    NewValue = newValue;
		    OldValue = oldValue;
		}

        /// <summary>
        /// The keys are copied into the private list at construction, so later changes to the
        /// source sequence do not alter ClearedKeys.
        /// </summary>
        public CollectionChangeEventArgs(IEnumerable<object> clearedKeys)
        {
            Validator.ThrowIfNull(nameof(clearedKeys), clearedKeys);
            Change = ChangeType.Clear;
            _clearedKeys.AddRange(clearedKeys);
        }

        public ChangeType Change
		{
			get;
		}

		public object Key
		{
			get;
		}

		public object OldValue
		{
			get;
		}

		public object NewValue
		{
			get;
		}

        /// <summary>
        /// Empty for every add, change or remove, since only the clear constructor fills the list.
        /// </summary>
        public IEnumerable<object> ClearedKeys
        {
            get { return _clearedKeys; }
        }

        public enum ChangeType
		{
			Undefined,

			Add,

			Change,

			Remove,

			Clear
		}
	}
}
