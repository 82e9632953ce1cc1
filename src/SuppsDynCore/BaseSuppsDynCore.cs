/*
 * Stores the wrapped value once, at construction, for derived helpers to read through Item.
 */
namespace DynamoCoreExtensionsTeltaLia.SuppsDynCore
{
    public abstract class BaseSuppsDynCore<T>
    {
        protected BaseSuppsDynCore(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }
}
