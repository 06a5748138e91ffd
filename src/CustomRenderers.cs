/*
 * Three ToolStrip renderers share one flat base. The base drops the grip and the status-strip
 * sizing grip, and it removes every border except on drop-down menus. It also draws drop-down
 * arrows itself as filled triangles in a fixed dark gray. The base is built on
 * FlatProfessionalColorTable.Instance, and each class exposes one shared Instance to assign to a
 * strip's Renderer. StatusStripRenderer fills selected buttons blue, darker while pressed, and
 * draws edge lines. BorderedToolStripRenderer outlines buttons that are not selected. Both derived
 * renderers let the base paint the button background first and then draw over it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinForms
{
    public class FlatToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Fixed fill for arrows on split and drop-down buttons; OnRenderArrow substitutes it for
        /// whatever colour the event carried.
        /// </summary>
        private static readonly Color ARROW_COLOR
            = Color.FromArgb(65, 65, 65);

        public static readonly FlatToolStripRenderer Instance
            = new FlatToolStripRenderer();

        /// <summary>
        /// Protected so callers use the shared Instance, while the two renderers below can still
        /// derive from this class.
        /// </summary>
        protected FlatToolStripRenderer()
            : base(FlatProfessionalColorTable.Instance) { }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Only drop-down menus keep the base border; toolbars, status strips and other strips
            // get none.
            if (e.ToolStrip is ToolStripDropDownMenu)
                base.OnRenderToolStripBorder(e);
        }

        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
            // do nothing.
        }

        protected override void OnRenderStatusStripSizingGrip(ToolStripRenderEventArgs e)
        {
            // do nothing.
        }

        /// <summary>
        /// Draws a solid triangle centred in ArrowRectangle, in the colour carried by the event.
        /// ScaleArrowOffsetsIfNeeded is called before Offset2X and Offset2Y are read, and those two
        /// values give the triangle's half-width and height.
        /// </summary>
        private void CustomRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle arrowRectangle = e.ArrowRectangle;
            using (Brush brush = new SolidBrush(e.ArrowColor))
            {
                // The centre uses integer division: a 9×9 rectangle at (10,20) gives (14,24).
                Point point = new Point(arrowRectangle.Left + arrowRectangle.Width / 2, arrowRectangle.Top + arrowRectangle.Height / 2);
                Point[] points = null;
                ScaleArrowOffsetsIfNeeded();
                // Up and Down triangles span X−Offset2X to X+Offset2X+1 on a base one pixel off
                // centre, with the tip Offset2Y away. Left and Right use a fixed 8-pixel base
                // (Y±4).
                switch (e.Direction)
                {
                    case ArrowDirection.Up:
                        points = new Point[]
                        {
                            new Point(point.X - Offset2X, point.Y + 1),
                            new Point(point.X + Offset2X + 1, point.Y + 1),
                            new Point(point.X, point.Y - Offset2Y),
                        };
                        break;
                    case ArrowDirection.Left:
                        points = new Point[]
                        {
                            new Point(point.X + Offset2X, point.Y - 4),
                            new Point(point.X + Offset2X, point.Y + 4),
                            new Point(point.X - Offset2X, point.Y),
                        };
                        break;
                    case ArrowDirection.Right:
                        points = new Point[]
                        {
                            new Point(point.X - Offset2X, point.Y - 4),
                            new Point(point.X - Offset2X, point.Y + 4),
                            new Point(point.X + Offset2X, point.Y),
                        };
                        break;
                    case ArrowDirection.Down:
                    // Any direction not listed falls through to the downward triangle.
                    default:
                        points = new Point[]
                        {
                            new Point(point.X - Offset2X, point.Y - 1),
                            new Point(point.X + Offset2X + 1, point.Y - 1),
                            new Point(point.X, point.Y + Offset2Y),
                        };
                        break;
                }
                graphics.FillPolygon(brush, points);
            }
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // Split and drop-down buttons get their arrow redrawn in ARROW_COLOR by
            // CustomRenderArrow, and every other item keeps the base arrow. The event args are
            // rebuilt because CustomRenderArrow reads the colour from them.
            if (e.Item is ToolStripSplitButton splitButton)
            {
                var arrowRect = e.ArrowRectangle;

                // With an even drop-down width no single pixel marks the middle, so a downward
                // arrow is moved one pixel left. The rectangle is a struct copy, so the event's
                // own rectangle is unchanged.
                if ((splitButton.DropDownButtonWidth % 2 == 0) 
                 && (e.Direction == ArrowDirection.Down))
                    arrowRect.Offset(-1, 0);

                e = new ToolStripArrowRenderEventArgs(e.Graphics, e.Item, arrowRect, ARROW_COLOR, e.Direction);

                CustomRenderArrow(e);
            }
            else if (e.Item is ToolStripDropDownButton)
            {
                e = new ToolStripArrowRenderEventArgs(e.Graphics, e.Item, e.ArrowRectangle, ARROW_COLOR, e.Direction);

                CustomRenderArrow(e);
            }
            else
                base.OnRenderArrow(e);
        }
    }

    public class StatusStripRenderer : FlatToolStripRenderer
    {
        public static readonly StatusStripRenderer Instance
            = new StatusStripRenderer();

        private static readonly Color LightPen = System.Drawing.ColorTranslator.FromHtml("#1e98ea");
        private static readonly Color DarkPen = System.Drawing.ColorTranslator.FromHtml("#005cae");
        private static readonly Color LightBrush = System.Drawing.ColorTranslator.FromHtml("#0f89db");
        private static readonly Color DarkBrush = System.Drawing.ColorTranslator.FromHtml("#006bbd");

        /// <summary>
        /// Bounds are one pixel smaller than the item so the right edge line lands inside it; a
        /// 40×22 button gets lines at x=0 and x=39.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderButtonBackground(e);

            ToolStripButton button = e.Item as ToolStripButton;
            Rectangle bnds = new Rectangle(new Point(0, 0), new Size(e.Item.Size.Width - 1, e.Item.Size.Height - 1));

            // A pressed button gets the darker fill and a merely selected one the lighter fill.
            // Unselected buttons get no fill, but both edge lines are drawn in every state.
            if (e.Item.Selected == true)
            {
                if (button.Pressed)
                {
                    using (SolidBrush brush = new SolidBrush(DarkBrush))
                    {
                        e.Graphics.FillRectangle(brush, bnds);
                    }
                }
                else
                {
                    using (SolidBrush brush = new SolidBrush(LightBrush))
                    {
                        e.Graphics.FillRectangle(brush, bnds);
                    }
                }
            }

            using (Pen pen = new Pen(LightPen))
            {
                e.Graphics.DrawLine(pen, bnds.Left, bnds.Top, bnds.Left, bnds.Bottom);
            }

            using (Pen pen = new Pen(LightPen))
            {
                e.Graphics.DrawLine(pen, bnds.Right, bnds.Top, bnds.Right, bnds.Bottom);
            }
        }
    }

    public class BorderedToolStripRenderer : FlatToolStripRenderer
    {
        public static readonly BorderedToolStripRenderer Instance
            = new BorderedToolStripRenderer();

        /// <summary>
        /// Unselected buttons get a 1-pixel outline, while selected ones keep only the base
        /// highlight. DrawRectangle covers width+1 pixels, hence the −1: a 23×22 item gives a 22×21
        /// rectangle reaching pixels 22 and 21.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderButtonBackground(e);

            if (!e.Item.Selected)
            {
                Rectangle bnds = new Rectangle(Point.Empty, new Size(e.Item.Size.Width - 1, e.Item.Size.Height - 1));

                using (Pen pen = new Pen(Color.FromArgb(224, 226, 239)))
                {
                    e.Graphics.DrawRectangle(pen, bnds);
                }
            }
        }
    }
}
