/*
 * Keeps a one-to-one map as two immutable dictionaries, one for each direction. Every change
 * builds a new Bijection from both updated dictionaries and leaves the current one untouched.
 * ImmutableDictionary.Add throws on a key that is already bound, and its indexer throws on a
 * missing key; these give the exceptions the interface describes. If either call throws, no new
 * bijection is built.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Utilities
{
    /// <summary>
    /// Immutable one-to-one map. Every change returns a new bijection; reading or removing a
    /// missing key throws KeyNotFoundException, and binding a left or right already bound to
    /// another throws ArgumentException.
    /// </summary>
    public interface IImmutableBijection<L, R> : IEnumerable<KeyValuePair<L, R>>
    {
        R this[L left]
        {
            get;
        }
        IReadOnlyDictionary<R, L> RightToLeft
        {
            get;
        }
        IEnumerable<R> Rights
        {
            get;
        }
        IImmutableBijection<L, R> Add(L left, R right);
        IImmutableBijection<L, R> RemoveByLeft(L left);
        IImmutableBijection<L, R> RemoveByRight(R right);
        /// <summary>
        /// Binds the right to a new left, dropping its old left.
        /// </summary>
        IImmutableBijection<L, R> SetLeft(R right, L newLeft);
    }

    public static class ImmutableBijection
    {
        public static IImmutableBijection<L, R> Create<L, R>()
        {
            return new Bijection<L, R>(ImmutableDictionary<L, R>.Empty, ImmutableDictionary<R, L>.Empty);
        }

        private class Bijection<L, R> : IImmutableBijection<L, R>
        {
            private readonly ImmutableDictionary<L, R> LeftToRight;
            private readonly ImmutableDictionary<R, L> RightToLeftMap;

            public Bijection(ImmutableDictionary<L, R> leftToRight, ImmutableDictionary<R, L> rightToLeft)
            {
                this.LeftToRight = leftToRight;
                this.RightToLeftMap = rightToLeft;
            }

            public R this[L left] => LeftToRight[left];

            public IReadOnlyDictionary<R, L> RightToLeft => RightToLeftMap;

            public IEnumerable<R> Rights => RightToLeftMap.Keys;

            public IImmutableBijection<L, R> Add(L left, R right)
            {
                return new Bijection<L, R>(LeftToRight.Add(left, right), RightToLeftMap.Add(right, left));
            }

            public IImmutableBijection<L, R> RemoveByLeft(L left)
            {
                // Remove alone ignores a missing left. Indexing the old map is what throws
                // KeyNotFoundException for a left that is not there.
                return new Bijection<L, R>(LeftToRight.Remove(left), RightToLeftMap.Remove(LeftToRight[left]));
            }

            public IImmutableBijection<L, R> RemoveByRight(R right)
            {
                return new Bijection<L, R>(LeftToRight.Remove(RightToLeftMap[right]), RightToLeftMap.Remove(right));
            }

            public IImmutableBijection<L, R> SetLeft(R right, L newLeft)
            {
                // The right must already be bound, and the new left must be free once that right's
                // old pair is gone. For example, from {a→1, b→2}, SetLeft(1, c) gives {b→2, c→1},
                // while SetLeft(1, b) throws because b still holds 2.
                return RemoveByRight(right).Add(newLeft, right);
            }

            /// <summary>
            /// Enumerates left-to-right pairs in the dictionary's own order, not in the order they
            /// were added.
            /// </summary>
            public IEnumerator<KeyValuePair<L, R>> GetEnumerator() => LeftToRight.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
