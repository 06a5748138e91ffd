/*
 * Renders parts of tool strips through three renderers into images from Call.Draw and checks
 * either single pixels or blankness. Pixel sets up a StateButton, whose Selected and Pressed are
 * fixed by fields, places it on a StatusStrip with the given renderer, draws only its background
 * and samples one pixel.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Not drawn here: the custom arrows of split and drop-down buttons (Mono's ToolStripRenderer
    /// lacks the arrow offset members that .NET 4.8 has) and the sizing grip (Mono's base renderer
    /// draws none to leave out).
    /// </summary>
    public class RendererTests
    {
        /// <summary>
        /// Overriding Selected and Pressed lets a test fix the button's state without hovering over
        /// it or clicking it.
        /// </summary>
        private class StateButton : ToolStripButton
        {
            public bool IsSelected, IsPressed;
            public override bool Selected => IsSelected;
            public override bool Pressed => IsPressed;
        }

        /// <summary>
        /// The background is drawn 24 by 20 and sampled on row 10. So x 0 and x 23 are the left and
        /// right edge columns, and x 10 lies inside.
        /// </summary>
        private static Color Pixel(ToolStripRenderer renderer, StateButton button, int x)
        {
            var strip = new StatusStrip { Renderer = renderer };
            // Turning off AutoSize keeps the fixed 24 by 20 size.
            button.AutoSize = false;
            button.Size = new Size(24, 20);
            strip.Items.Add(button);
            return Call.Draw(24, 20, g => renderer.DrawButtonBackground(new ToolStripItemRenderEventArgs(g, button))).GetPixel(x, 10);
        }

        [Fact]
        public void FlatRendererDrawsNoGripAndABorderOnlyOnDropDownMenus()
        {
            var renderer = FlatToolStripRenderer.Instance;
            var strip = new ToolStrip();
            // The grip and the border of a plain ToolStrip must leave the image blank. The
            // drop-down menu border below must not.
            Assert.True(Call.IsBlank(Call.Draw(100, 30, g => renderer.DrawGrip(new ToolStripGripRenderEventArgs(g, strip)))));
            Assert.True(Call.IsBlank(Call.Draw(100, 30, g => renderer.DrawToolStripBorder(new ToolStripRenderEventArgs(g, strip)))));
            var menu = new ToolStripDropDownMenu { Size = new Size(100, 30) };
            Assert.False(Call.IsBlank(Call.Draw(100, 30, g => renderer.DrawToolStripBorder(new ToolStripRenderEventArgs(g, menu)))));
        }

        [Fact]
        public void StatusStripRendererFillsASelectedButtonAndLinesEveryButton()
        {
            var renderer = StatusStripRenderer.Instance;
            // Selected gives one fill, and selected with pressed gives another. An unselected
            // button's interior must differ from the selected fill.
            Assert.Equal(ColorTranslator.FromHtml("#0f89db").ToArgb(), Pixel(renderer, new StateButton { IsSelected = true }, 10).ToArgb());
            Assert.Equal(ColorTranslator.FromHtml("#006bbd").ToArgb(), Pixel(renderer, new StateButton { IsSelected = true, IsPressed = true }, 10).ToArgb());
            Assert.NotEqual(ColorTranslator.FromHtml("#0f89db").ToArgb(), Pixel(renderer, new StateButton(), 10).ToArgb());
            // The same line colour appears at column 0 when unselected and at column 23 when
            // selected, so the line is drawn in both states.
            var line = ColorTranslator.FromHtml("#1e98ea").ToArgb();
            Assert.Equal(line, Pixel(renderer, new StateButton(), 0).ToArgb());
            Assert.Equal(line, Pixel(renderer, new StateButton { IsSelected = true }, 23).ToArgb());
        }

        [Fact]
        public void BorderedRendererOutlinesOnlyUnselectedButtons()
        {
            var renderer = BorderedToolStripRenderer.Instance;
            var outline = Color.FromArgb(224, 226, 239).ToArgb();
            // The outline colour at the right edge column appears only when the button is not
            // selected.
            Assert.Equal(outline, Pixel(renderer, new StateButton(), 23).ToArgb());
            Assert.NotEqual(outline, Pixel(renderer, new StateButton { IsSelected = true }, 23).ToArgb());
        }
    }
}
