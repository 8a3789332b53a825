using System;
using System.Collections;
using System.Collections.Generic;

namespace Mediachase.Data.Provider.Internal
{
	/// <summary>
	/// A read-only list of items that can also be found by a string key taken from each item.
	/// Derived classes add and remove items.
	/// </summary>
	/// <typeparam name="T">The item type.</typeparam>
	[Serializable]
	public abstract class IndexedCollectionBase<T> : IEnumerable<T>
	{
		private readonly List<T> _items = new List<T>();
		private readonly Dictionary<string, T> _index;
		private readonly Func<T, string> _keySelector;

		/// <summary>
		/// Initializes a new instance with keys compared ordinally.
		/// </summary>
		/// <param name="keySelector">Takes the key from an item.</param>
		protected IndexedCollectionBase(Func<T, string> keySelector)
			: this(keySelector, StringComparer.Ordinal)
		{
		}

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="keySelector">Takes the key from an item.</param>
		/// <param name="comparer">Compares the keys.</param>
		protected IndexedCollectionBase(Func<T, string> keySelector, IEqualityComparer<string> comparer)
		{
			_keySelector = keySelector;
			_index = new Dictionary<string, T>(comparer);
		}

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count => _items.Count;

		/// <summary>
		/// Gets the item at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		public T this[int index] => _items[index];

		/// <summary>
		/// Gets the item with the key, or the default of <typeparamref name="T"/> when there is none.
		/// </summary>
		/// <param name="key">The key.</param>
		public T this[string key]
		{
			get
			{
				T item;
				return _index.TryGetValue(key, out item) ? item : default(T);
			}
		}

		/// <summary>
		/// Determines whether an item has the key.
		/// </summary>
		/// <param name="key">The key.</param>
		public bool Contains(string key) => _index.ContainsKey(key);

		/// <summary>
		/// Gets the index of the item with the key, or -1.
		/// </summary>
		/// <param name="key">The key.</param>
		public int IndexOf(string key)
		{
			T item;
			return _index.TryGetValue(key, out item) ? _items.IndexOf(item) : -1;
		}

		/// <summary>
		/// Adds the item; its key must not be in the collection yet.
		/// </summary>
		/// <param name="item">The item.</param>
		protected void AddItem(T item)
		{
			_index.Add(_keySelector(item), item);
			_items.Add(item);
		}

		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="item">The item.</param>
		protected void RemoveItem(T item)
		{
			int index = _items.IndexOf(item);
			if (index >= 0)
			{
				RemoveItemAt(index);
			}
		}

		/// <summary>
		/// Removes the item at the index.
		/// </summary>
		/// <param name="index">The index.</param>
		protected void RemoveItemAt(int index)
		{
			_index.Remove(_keySelector(_items[index]));
			_items.RemoveAt(index);
		}

		/// <summary>
		/// Returns an enumerator over the items in order.
		/// </summary>
		public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
