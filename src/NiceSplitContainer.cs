/*
 * A SplitContainer that reports itself unfocused while its own painting runs, so the base paints
 * as if focus were elsewhere.
 */
using System.Windows.Forms;

namespace WinForms
{
    public class NiceSplitContainer : SplitContainer
    {
        private bool _Painting;

        public override bool Focused => !_Painting && base.Focused;

        protected override void OnPaint(PaintEventArgs e)
        {
            _Painting = true;
            try
            {
                base.OnPaint(e);
            }
            finally
            {
                // Reset in finally so that a paint which throws does not leave Focused stuck at
                // false.
                _Painting = false;
            }
        }
    }
}
