/*
 * Adapts other change events to IPropertySource and IProperty. PropertySource.Create reads through
 * a getter and wraps an event of any handler type: makeHandler turns a raise action into a
 * handler, and subscribe/unsubscribe attach that handler to the underlying event only while
 * ValueChanged has listeners. Property.Create adds a setter to such a source. It forwards reads
 * and listener registration to the source and raises nothing itself.
 */
using System;

namespace Utilities
{
    /// <summary>
    /// A value that tells its listeners when it changes.
    /// </summary>
    public interface IPropertySource<out T>
    {
        T Value
        {
            get;
        }
        event EventHandler ValueChanged;
    }

    public interface IProperty<T> : IPropertySource<T>
    {
        new T Value
        {
            get;
            set;
        }
    }

    public static class PropertySource
    {
        /// <summary>
        /// Reads the value through the getter; makeHandler turns a notification into the handler
        /// that is subscribed while ValueChanged has listeners.
        /// </summary>
        public static IPropertySource<T> Create<T, THandler>(Func<T> getter, Func<Action, THandler> makeHandler, Action<THandler> subscribe, Action<THandler> unsubscribe)
        {
            return new Source<T, THandler>(getter, makeHandler, subscribe, unsubscribe);
        }

        private class Source<T, THandler> : IPropertySource<T>
        {
            private readonly Func<T> Getter;
            private readonly THandler Handler;
            private readonly Action<THandler> Subscribe;
            private readonly Action<THandler> Unsubscribe;
            private EventHandler _ValueChanged;

            public Source(Func<T> getter, Func<Action, THandler> makeHandler, Action<THandler> subscribe, Action<THandler> unsubscribe)
            {
                this.Getter = getter;
                // The handler is made once, so Subscribe and Unsubscribe get the same instance,
                // which event removal needs. The lambda reads _ValueChanged when it is raised, so
                // it reaches whoever is listening at that moment.
                this.Handler = makeHandler(() => _ValueChanged?.Invoke(this, EventArgs.Empty));
                this.Subscribe = subscribe;
                this.Unsubscribe = unsubscribe;
            }

            /// <summary>
            /// There is no caching; every read calls the getter.
            /// </summary>
            public T Value => Getter();

            public event EventHandler ValueChanged
            {
                add
                {
                    // Only the first listener hooks the underlying event; later listeners just
                    // join the delegate.
                    if (_ValueChanged == null)
                    {
                        Subscribe(Handler);
                    }
                    _ValueChanged += value;
                }
                remove
                {
                    _ValueChanged -= value;
                    // Once the last listener has gone, the handler is unhooked, so the underlying
                    // event no longer references this source.
                    if (_ValueChanged == null)
                    {
                        Unsubscribe(Handler);
                    }
                }
            }
        }
    }

    public static class Property
    {
        /// <summary>
        /// Reads and listens through the source, writes through the setter.
        /// </summary>
        public static IProperty<T> Create<T>(IPropertySource<T> source, Action<T> setter)
        {
            return new SettableProperty<T>(source, setter);
        }

        private class SettableProperty<T> : IProperty<T>
        {
            private readonly IPropertySource<T> Source;
            private readonly Action<T> Setter;

            public SettableProperty(IPropertySource<T> source, Action<T> setter)
            {
                this.Source = source;
                this.Setter = setter;
            }

            public T Value
            {
                get => Source.Value;
                // A write is heard by listeners only if it makes the source's underlying event
                // fire.
                set => Setter(value);
            }

            public event EventHandler ValueChanged
            {
                // Listeners attach straight to the source, so its first-listener and last-listener
                // hooking applies here too.
                add => Source.ValueChanged += value;
                remove => Source.ValueChanged -= value;
            }
        }
    }
}
