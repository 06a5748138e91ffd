/*
 * Builds read-only lists whose items are computed on demand. Create stores only a count and an
 * index-to-item delegate. Both the indexer and the enumerator call that delegate on every read, so
 * nothing is cached and reading the same index twice calls it twice.
 */
using System;
using System.Collections.Generic;

namespace Utilities
{
    public interface ICountable<out T> : IReadOnlyList<T>
    {
    }

    public static class Countable
    {
        /// <summary>
        /// The count is fixed at creation; each item is made by the delegate when it is read.
        /// </summary>
        public static ICountable<T> Create<T>(int count, Func<int, T> getItem)
        {
            return new LazyCountable<T>(count, getItem);
        }

        private class LazyCountable<T> : ICountable<T>
        {
            private readonly Func<int, T> GetItem;

            public int Count
            {
                get;
            }

            /// <summary>
            /// There is no range check here; an out-of-range index is passed straight to the
            /// delegate.
            /// </summary>
            public T this[int index] => GetItem(index);

            public LazyCountable(int count, Func<int, T> getItem)
            {
                this.Count = count;
                this.GetItem = getItem;
            }

            public IEnumerator<T> GetEnumerator()
            {
                // The loop calls GetItem for 0 through Count-1 in order; a count of zero yields
                // nothing.
                for (int index = 0; index < Count; index++)
                {
                    yield return GetItem(index);
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
