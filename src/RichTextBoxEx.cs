/*
 * A RichTextBox that can restrict Ctrl+V to plain text and can show each scroll bar only when the
 * control is large enough for it.
 */
using System.Windows.Forms;

namespace WinForms
{
    public class RichTextBoxEx : RichTextBox
    {
        private bool _AutoScrollBars;

        public bool PlainPaste { get; set; }

        public bool AutoScrollBars
        {
            get => _AutoScrollBars;
            set => SetAutoScrollBars(value);
        }

        public RichTextBoxEx()
        {
            this.KeyDown += new KeyEventHandler(RichTextBoxEx_KeyDown);

        }

        private void RichTextBoxEx_KeyDown(object sender, KeyEventArgs e)
        {
            // Pastes only the Text format, dropping formatting; setting Handled keeps the control
            // from running its own paste as well.
            if (PlainPaste && e.Control && e.KeyCode == Keys.V)
            {
                this.Paste(DataFormats.GetFormat(DataFormats.Text));
                e.Handled = true;
            }
        }

        private void UpdateAutoScrollBars()
        {
            // In auto mode, the vertical bar appears only above 48 pixels of width and the
            // horizontal bar only above 48 pixels of height, so a 40×100 box gets just the
            // horizontal bar. With auto mode off, both bars are enabled.
            RichTextBoxScrollBars bars = RichTextBoxScrollBars.None;
            if (_AutoScrollBars)
            {
                if (this.Width > 48)
                    bars |= RichTextBoxScrollBars.Vertical;

                if (this.Height > 48)
                    bars |= RichTextBoxScrollBars.Horizontal;
            }
            else 
                bars = RichTextBoxScrollBars.Both;

            // A changed setting forces an immediate repaint, while an unchanged one only
            // invalidates the control.
            if (bars != this.ScrollBars)
            {
                this.ScrollBars = bars;
                this.Update();
            }
            else this.Invalidate();
        }


        protected override void OnSizeChanged(System.EventArgs e)
        {
            if (AutoScrollBars)
                UpdateAutoScrollBars();

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Recomputes only on a real change; switching auto mode off restores both bars.
        /// </summary>
        private void SetAutoScrollBars(bool value)
        {
            if (_AutoScrollBars != value)
            {
                _AutoScrollBars = value;
                UpdateAutoScrollBars();
            }
        }
    }
}
