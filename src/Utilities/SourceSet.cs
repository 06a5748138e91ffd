using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Utilities
{
    /// <summary>
    /// A live set of items; AsEnumerable (System.Linq) reads the current items.
    /// </summary>
    public interface ISourceSet<T> : IEnumerable<T>
    {
        /// <summary>
        /// A view of the current items that raises SetChanged for every later change until it is
        /// disposed.
        /// </summary>
        IDisposableSet<T> Produce();
    }

    public interface IDisposableSet<T> : IEnumerable<T>, IDisposable
    {
        /// <summary>
        /// The sender is this produced set.
        /// </summary>
        event EventHandler<ISetChangedEventArgs> SetChanged;
    }

    public interface ISetChangedEventArgs
    {
    }

    public interface ISetChangedEventArgs<T> : ISetChangedEventArgs
    {
        IEnumerable<ISetChange<T>> Changes
        {
            get;
        }
    }

    public interface ISetChange<T>
    {
        /// <summary>
        /// Calls the one delegate that fits this change's kind.
        /// </summary>
        void Read(Action<T> added, Action<T> removed, Action<T, T> replaced);
    }

    public class SourceSet<T> : ISourceSet<T>
    {
        private ImmutableList<T> Items = ImmutableList<T>.Empty;

        private event Action<ISetChangedEventArgs> Changed;

        public void Add(T item)
        {
            Items = Items.Add(item);
            Raise((added, removed, replaced) => added(item));
        }

        /// <summary>
        /// A missing item changes nothing and raises nothing.
        /// </summary>
        public void Remove(T item)
        {
            var items = Items.Remove(item);
            if (items != Items)
            {
                Items = items;
                Raise((added, removed, replaced) => removed(item));
            }
        }

        /// <summary>
        /// Puts the new item in the old one's place; a missing old item throws ArgumentException.
        /// </summary>
        public void Replace(T oldItem, T newItem)
        {
            Items = Items.Replace(oldItem, newItem);
            Raise((added, removed, replaced) => replaced(oldItem, newItem));
        }

        private void Raise(Action<Action<T>, Action<T>, Action<T, T>> read)
        {
            Changed?.Invoke(new ChangedEventArgs(new Change(read)));
        }

        public IDisposableSet<T> Produce() => new ProducedSet(this);

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Items).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        private class Change : ISetChange<T>
        {
            private readonly Action<Action<T>, Action<T>, Action<T, T>> ReadChange;

            public Change(Action<Action<T>, Action<T>, Action<T, T>> read) => this.ReadChange = read;

            public void Read(Action<T> added, Action<T> removed, Action<T, T> replaced) => ReadChange(added, removed, replaced);
        }

        private class ChangedEventArgs : EventArgs, ISetChangedEventArgs<T>
        {
            public IEnumerable<ISetChange<T>> Changes
            {
                get;
            }

            public ChangedEventArgs(ISetChange<T> change) => this.Changes = new[] { change };
        }

        private class ProducedSet : IDisposableSet<T>
        {
            private readonly SourceSet<T> Source;

            public event EventHandler<ISetChangedEventArgs> SetChanged;

            public ProducedSet(SourceSet<T> source)
            {
                this.Source = source;
                source.Changed += OnChanged;
            }

            private void OnChanged(ISetChangedEventArgs e) => SetChanged?.Invoke(this, e);

            public void Dispose() => Source.Changed -= OnChanged;

            public IEnumerator<T> GetEnumerator() => Source.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
