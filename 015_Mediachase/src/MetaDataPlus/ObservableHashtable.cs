    /*
     * Extends Hashtable with a recursive reader-writer lock: lookups take the read lock, while
     * Add, the indexer setter, Remove, Clear and InsertSilent take the write lock. Each of those
     * writers except InsertSilent raises CollectionChanged after changing the table, while it
     * still holds the write lock. Handlers therefore see the new state before any other thread can
     * read or write.
     */
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    using System.Linq;

    namespace Mediachase.MetaDataPlus
    {
	/// <inheritdoc />
	/// <summary>
	/// Thread-safe observable <see cref="Hashtable" /> implementation
	/// </summary>
	internal class ObservableHashtable : Hashtable
	{
		/// <inheritdoc />
		public ObservableHashtable()
		{
		}

		/// <inheritdoc />
		public ObservableHashtable(IDictionary source) : base(source)
		{
		}

		/// <summary>
		/// Event that notifies changes to <see cref="ObservableHashtable" />
		/// </summary>
		public event EventHandler<CollectionChangeEventArgs> CollectionChanged;

		/// <summary>
		/// SupportsRecursion lets a thread that holds the write lock, such as one running a
		/// CollectionChanged handler, take the read or write lock again without an exception.
		/// </summary>
		private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

		/// <inheritdoc />
		public override object this[object key]
		{
		    get
			{
				_lock.EnterReadLock();
				try
				{
					return base[key];
				}
				finally
				{
					if (_lock.IsReadLockHeld)
						_lock.ExitReadLock();
				}
			}
			set
			{
				_lock.EnterWriteLock();
				try
				{
					var oldValue = base[key];
					base[key] = value;
					// A null old value counts as absent, so a key first set to null and then to
					// "x" is reported as Add, not Change.
					if (oldValue != null)
						OnCollectionChanged(CollectionChangeEventArgs.ChangeType.Change, key, value, oldValue);
					else
						OnCollectionChanged(CollectionChangeEventArgs.ChangeType.Add, key, value);
				}
				finally
				{
					if (_lock.IsWriteLockHeld)
						_lock.ExitWriteLock();
				}
			}
		}

		/// <inheritdoc />
		public override void Add(object key, object value)
		{
			_lock.EnterWriteLock();
			try
			{
				base.Add(key, value);
				OnCollectionChanged(CollectionChangeEventArgs.ChangeType.Add, key, value);
			}
			finally
			{
				if (_lock.IsWriteLockHeld)
					_lock.ExitWriteLock();
			}
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// The copy is a new instance, so it starts with no CollectionChanged subscribers.
			return new ObservableHashtable(this);
		}

		/// <inheritdoc />
		public override void Clear()
		{
			_lock.EnterWriteLock();
			try
			{
				// The keys are copied into a list before clearing, because the cleared event needs
				// them and the table is empty afterwards.
				var keys = Keys.OfType<object>().ToList();
				base.Clear();
				OnCollectionCleared(keys);
			}
			finally
			{
				if (_lock.IsWriteLockHeld)
					_lock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Sets an item with a specified key and value but doesn't notify about its change.
		/// </summary>
		public void InsertSilent(object key, object value)
		{
			// Writes through the base indexer, which bypasses the overridden setter and its event,
			// but still does so under the write lock.
			_lock.EnterWriteLock();
			try
			{
			    // Just rewrite the hash without putting anything to events
				base[key] = value;
			}
			finally
			{
				if (_lock.IsWriteLockHeld)
					_lock.ExitWriteLock();
			}
		}

		/// <inheritdoc />
		public override void Remove(object key)
		{
			_lock.EnterWriteLock();
			try
			{
				// The Remove event is raised even when the key was absent, and in that case the
				// reported old value is null.
				var oldValue = base[key];
				base.Remove(key);
				OnCollectionChanged(CollectionChangeEventArgs.ChangeType.Remove, key, oldValue: oldValue);
			}
			finally
			{
				if (_lock.IsWriteLockHeld)
					_lock.ExitWriteLock();
			}
		}

		/// <inheritdoc />
		public override bool Contains(object key)
		{
			_lock.EnterReadLock();
			try
			{
				return base.Contains(key);
			}
			finally
			{
				if (_lock.IsReadLockHeld)
					_lock.ExitReadLock();
			}
		}

		/// <inheritdoc />
		public override bool ContainsKey(object key)
		{
			_lock.EnterReadLock();
			try
			{
				return base.ContainsKey(key);
			}
			finally
			{
				if (_lock.IsReadLockHeld)
					_lock.ExitReadLock();
			}
		}

		/// <inheritdoc />
		public override bool ContainsValue(object value)
		{
			_lock.EnterReadLock();
			try
			{
				return base.ContainsValue(value);
			}
			finally
			{
				if (_lock.IsReadLockHeld)
					_lock.ExitReadLock();
			}
		}

		private void OnCollectionChanged(CollectionChangeEventArgs.ChangeType change, object key, object newValue = null, object oldValue = null)
		{
			OnCollectionChanged(new CollectionChangeEventArgs(change, key, newValue, oldValue));
		}

		private void OnCollectionCleared(IEnumerable<object> clearedKeys)
		{
			OnCollectionChanged(new CollectionChangeEventArgs(clearedKeys));
		}

		private void OnCollectionChanged(CollectionChangeEventArgs e)
		{
			// The null-conditional invoke reads the delegate once, so a subscriber removed on
			// another thread between the check and the call does not cause a
			// NullReferenceException.
			CollectionChanged?.Invoke(this, e);
		}
	}
}
