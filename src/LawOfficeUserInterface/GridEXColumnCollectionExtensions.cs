/*
 * Adds extension methods over a GridEX column collection. Iterate calls a callback with each item
 * cast to T and its zero-based position. GetOfType lazily yields each item cast to T unless the
 * caller's delegate sets cancel.
 */
namespace LawOfficeUserInterface
{
    public static class GridEXColumnCollectionExtensions
    {
        /// <summary>
        /// The out flag lets the callback veto an item; true skips it.
        /// </summary>
        public delegate void Func<T>(T input, out bool cancel);

        public static void Iterate<T>(this Janus.Windows.GridEX.GridEXColumnCollection enumerable,
            System.Action<T, int> callback)
        {
            if (enumerable == null)
            {
                throw new System.ArgumentNullException("enumerable");
            }

            IterateHelper<T>(enumerable, callback);
        }

        private static void IterateHelper<T>(this Janus.Windows.GridEX.GridEXColumnCollection enumerable,
            System.Action<T, int> callback)
        {
            var i = 0;
            foreach (T item in enumerable)
            {
                callback(item, i);
                i++;
            }
        }

        public static System.Collections.Generic.IEnumerable<T> GetOfType<T>(this Janus.Windows.GridEX.GridEXColumnCollection source, Func<T> action)
        {
            foreach (var item in source)
            {
                bool cancel;
                // Runs only as the sequence is enumerated; an item that is not a T throws
                // InvalidCastException here.
                action((T)item, out cancel);

                if (cancel)
                {
                    continue;
                }

                yield return (T)item;
            }
        }
    }
}
