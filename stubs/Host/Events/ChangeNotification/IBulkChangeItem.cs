// Stands in for the CMS host framework: one item of a batch of change notifications.
namespace EPiServer.Events.ChangeNotification
{
    /// <summary>
    /// One changed item handed to a change notifier in a batch.
    /// </summary>
    public interface IBulkChangeItem<out T>
    {
        /// <summary>Gets the changed item.</summary>
        T Item { get; }
    }

    /// <summary>
    /// Makes batch items.
    /// </summary>
    public static class BulkChangeItem
    {
        /// <summary>Wraps a change as a batch item.</summary>
        public static IBulkChangeItem<T> ForChange<T>(T change)
        {
            return new Item<T>(change);
        }

        private class Item<T> : IBulkChangeItem<T>
        {
            public Item(T item)
            {
                Value = item;
            }

            private T Value { get; }

            T IBulkChangeItem<T>.Item => Value;
        }
    }
}
