/*
 * Fills a tool strip item collection with one separator or menu item per button and owns the
 * created items. A button with text "-" becomes a separator; any other becomes a clickable item
 * that keeps its button and node in its Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities;

namespace WinForms.Nodes
{
    public class ToolStripItemManager : IDisposable
    {
        private readonly DisposableRepository<ToolStripSeparator> Separators = new DisposableRepository<ToolStripSeparator>();
        private readonly DisposableRepository<ToolStripMenuItem> Buttons = new DisposableRepository<ToolStripMenuItem>();

        private readonly ToolStripItemCollection Items;

        public ICountable<Bitmap> ImageList
        {
            get;
            set;
        }

        public ToolStripItemManager(ToolStripItemCollection items)
        {
            Items = items;
        }

        public void Clear()
        {
            Items.Clear();
            Separators.Clear();
            Buttons.Clear();
        }

        private void HandleButtonClick(object sender, EventArgs e)
        {
            // The Tag tuple set in Add gives the button and node; the returned task is handed to
            // Tasks.Forget instead of being awaited.
            var tag = (Tuple<IButtonInfo, INodeInfo>)((ToolStripMenuItem)sender).Tag;
            Tasks.Forget(tag.Item1.Click(tag.Item2));
        }

        public void Add(IButtonInfo buttonInfo, INodeInfo nodeInfo, bool controlIsReadOnly)
        {
            if (buttonInfo.Text.Equals("-"))
            {
                Items.Add(Separators.Add(() => new ToolStripSeparator()));

            }
            else
            {
                var item = Buttons.Add(() => new ToolStripMenuItem("", null, HandleButtonClick));
                item.Text = buttonInfo.Text;
                item.Tag = Tuple.Create(buttonInfo, nodeInfo);
                item.Enabled = buttonInfo.CanBeUsed(controlIsReadOnly);
                // Reset first; an image is set only when an image list exists and the index is in
                // range, so an index of -1 gives no image.
                item.Image = null;
                if (ImageList != null && buttonInfo.ImageIndex >= 0 && buttonInfo.ImageIndex < ImageList.Count)
                {
                    item.Image = ImageList[buttonInfo.ImageIndex];
                }
                Items.Add(item);
            }
        }

        public void Dispose()
        {
            // Items are detached from the collection before the repositories dispose them.
            Items.Clear();
            Buttons.Dispose();
            Separators.Dispose();
        }
    }
}
