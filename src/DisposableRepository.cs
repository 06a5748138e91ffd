/*
 * A pool of disposable items whose logical length can be reset without destroying them, so that
 * later Adds reuse earlier items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WinForms
{
    public class DisposableRepository<T> : IDisposable, IReadOnlyList<T>
        where T : IDisposable
    {
        public int Count => _Count;
        public T this[int index] => GetItem(index);

        /// <summary>
        /// Only resets the logical length; stored items stay alive for later Add calls to reuse and
        /// are not disposed here.
        /// </summary>
        public void Clear()
        {
            _Count = 0;
        }

        private readonly List<T> Items = new();
        private int _Count = 0;

        private T GetItem(int index)
        {
            if ((index < 0) || (index >= (_Count))) throw new IndexOutOfRangeException("Index is out of range.");
            return this.Items[index];
        }

        /// <summary>
        /// Calls createItem only when every stored item is already in use; otherwise it hands back
        /// the next stored one. After three Adds and a Clear, the next Add returns the first item
        /// again without calling createItem. The finally block increments the count after the
        /// return value has been read.
        /// </summary>
        public T Add(Func<T> createItem)
        {
            if (this._Count == Items.Count) Items.Add(createItem());
            try
            {
                return this.Items[this._Count];
            }
            finally
            {
                _Count++;
            }
        }

        public IEnumerator<T> GetEnumerator() => this.Items.Take(_Count).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Disposes every stored item, including ones beyond Count left over from a Clear.
        /// </summary>
        public void Dispose()
        {
            foreach (T item in Items)
            {
                item.Dispose();
            }
            Items.Clear();
        }
    }
}
