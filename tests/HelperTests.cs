/*
 * Tests for DisposableRepository reuse, range checks and disposal; for Exceptions.ShowException,
 * which runs an action and shows any exception in a modal message box; and for the clipboard
 * wrappers' round trips. Item only records whether it has been disposed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WinForms.Tests
{
    public class HelperTests
    {
        private class Item : IDisposable
        {
            public bool Disposed;
            public void Dispose() => Disposed = true;
        }

        [Fact]
        public void RepositoryReusesClearedItemsChecksRangeAndDisposesAll()
        {
            var repository = new DisposableRepository<Item>();
            int created = 0;
            Func<Item> create = () => { created++; return new Item(); };
            var first = repository.Add(create);
            var second = repository.Add(create);
            repository.Clear();
            Assert.Empty(repository);
            // After Clear, Add hands back the first held item without calling the factory, so
            // created stays at 2.
            Assert.Same(first, repository.Add(create));
            Assert.Equal(2, created);
            Assert.Equal(new[] { first }, repository);
            // Only one item is in use, so index 1 is out of range even though two are held.
            Assert.Throws<IndexOutOfRangeException>(() => repository[1]);
            repository.Add(create);
            // The factory's exception comes out of Add, and Count stays at 2.
            Assert.Throws<InvalidOperationException>(() => repository.Add(() => throw new InvalidOperationException()));
            Assert.Equal(2, repository.Count);
            repository.Dispose();
            // Dispose reaches every held item, including ones that were cleared and reused.
            Assert.True(first.Disposed && second.Disposed);
        }

        [Fact]
        public void ShowExceptionRunsTheActionAndShowsWhatItThrows()
        {
            bool ran = false;
            Exceptions.ShowException(() => ran = true);
            Assert.True(ran);

            string shown = null;
            using (var timer = new Timer { Interval = 200 })
            {
                // The message box is modal: the timer reads and closes it from inside its loop.
                timer.Tick += (s, e) =>
                {
                    // Finds the open message box by its type name and then looks through its
                    // private string fields for the message text.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        shown = box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                            .Select(f => f.GetValue(box) as string).FirstOrDefault(v => v == "boom");
                        box.Close();
                    }
                };
                timer.Start();
                // This call blocks in the modal box until the timer's tick closes it.
                Exceptions.ShowException(() => throw new InvalidOperationException("boom"));
            }
            Assert.Equal("boom", shown);
        }

        [Fact]
        public void ClipboardWrappersRoundTripAndLetOtherExceptionsThrough()
        {
            WindowsFuckupsWorkarounds.Clipboard.TrySetText("copied");
            Assert.Equal("copied", WindowsFuckupsWorkarounds.Clipboard.TryGetText());
            WindowsFuckupsWorkarounds.Clipboard.TrySetDataObject(new DataObject("custom", "value"));
            Assert.Equal("value", WindowsFuckupsWorkarounds.Clipboard.TryGetData("custom"));
            // An ArgumentNullException from the underlying clipboard call reaches the caller
            // instead of being swallowed.
            Assert.Throws<ArgumentNullException>(() => WindowsFuckupsWorkarounds.Clipboard.TrySetText(null));
        }
    }
}
