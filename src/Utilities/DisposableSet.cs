/*
 * Dispose disposes each member and then empties the set, so a second Dispose call has nothing left
 * to dispose.
 */
using System;
using System.Collections.Generic;

namespace Utilities
{
    /// <summary>
    /// Disposables that are disposed together.
    /// </summary>
    public class DisposableSet : HashSet<IDisposable>, IDisposable
    {
        public void Dispose()
        {
            foreach (var item in this)
            {
                item.Dispose();
            }
            Clear();
        }
    }
}
