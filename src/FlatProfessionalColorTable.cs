/*
 * Replaces ProfessionalColorTable's gradient ends with each gradient's middle colour. Any renderer
 * that draws these gradients from this table therefore fills them with a single colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WinForms
{
    /// <summary>
    /// Professional colours without gradients: the tool-strip background and the button highlights
    /// each use their middle colour throughout.
    /// </summary>
    public class FlatProfessionalColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// The table keeps no state of its own, so one shared instance can serve every renderer.
        /// </summary>
        public static readonly FlatProfessionalColorTable Instance
            = new FlatProfessionalColorTable();

        /// <summary>
        /// Begin and End both return Middle, which is not overridden, so each gradient keeps the
        /// base table's middle colour.
        /// </summary>
        public override Color ToolStripGradientBegin => ToolStripGradientMiddle;
        public override Color ToolStripGradientEnd => ToolStripGradientMiddle;
        public override Color ButtonSelectedGradientBegin => ButtonSelectedGradientMiddle;
        public override Color ButtonSelectedGradientEnd => ButtonSelectedGradientMiddle;
        public override Color ButtonPressedGradientBegin => ButtonPressedGradientMiddle;
        public override Color ButtonPressedGradientEnd => ButtonPressedGradientMiddle;
        public override Color ButtonCheckedGradientBegin => ButtonCheckedGradientMiddle;
        public override Color ButtonCheckedGradientEnd => ButtonCheckedGradientMiddle;
    }
}
