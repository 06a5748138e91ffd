/*
 * A button with a drop-down strip on its right edge. A left press within SplitWidth pixels of the
 * right side opens Menu just below the button instead of acting as a normal press. Painting adds a
 * small down arrow and a dotted separator. Both behaviours need Menu to be set.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinForms
{
    public class MenuButton : Button
    {
        [DefaultValue(null)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContextMenuStrip Menu { get; set; }

        [DefaultValue(20)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int SplitWidth { get; set; }

        public MenuButton()
        {
            this.SplitWidth = 20;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // For a 100-pixel-wide button with SplitWidth 20, the menu area covers x 80–99.
            // Returning early means the base press handling never runs for that press.
            Rectangle MenuArea = new Rectangle(Width - SplitWidth, 0, SplitWidth, Height);

            if (Menu != null 
            && mevent.Button == MouseButtons.Left 
            && MenuArea.Contains(mevent.Location))
            {
                Menu.Show(this, 0, Height);
                return;
            }

            base.OnMouseDown(mevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            if (this.Menu != null && this.SplitWidth > 0)
            {
                // The arrow is 7 pixels wide and 4 tall, with its left edge 14 pixels from the
                // right side, and it is grey when the button is disabled. The separator sits at
                // the split boundary and runs from 4 above to 8 below the arrow's top. On a
                // 24-pixel-high button, triangleY is 11 and the separator spans y 7–19.
                int triangleX = this.ClientRectangle.Width - 14;
                int triangleY = (this.ClientRectangle.Height / 2) - 1;
                Brush brush = (this.Enabled ? SystemBrushes.ControlText : SystemBrushes.ButtonShadow);

                Point[] arrow = new Point[]
                {
                    new Point(triangleX, triangleY),
                    new Point(triangleX + 7, triangleY), 
                    new Point(triangleX + 3, triangleY + 4),
                };

                pevent.Graphics.FillPolygon(brush, arrow);

                int separatorX = this.ClientRectangle.Width - this.SplitWidth;
                int separatorYStart = triangleY - 4;
                int separatorYEnd = triangleY + 8;

                using (Pen p = new Pen(Brushes.DarkGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
                {
                    pevent.Graphics.DrawLine(p, separatorX, separatorYStart, separatorX, separatorYEnd);
                }
            }
        }
    }
}
