/*
 * Describes a context-menu button whose Click receives the node the menu was opened for, plus the
 * rule deciding whether the button is enabled.
 */
using System.Threading.Tasks;

namespace WinForms.Nodes
{
    public interface IButtonInfo
    {
        bool ReadOnly
        {
            get;
        }
        string Text
        {
            get;
        }
        int ImageIndex
        {
            get;
        }
        bool Disabled
        {
            get;
        }
        Task Click(INodeInfo nodeInfo);
    }

    public static class ButtonInfo
    {
        /// <summary>
        /// Example: not disabled and ReadOnly false in a read-only control gives false; with
        /// ReadOnly true it gives true.
        /// </summary>
        public static bool CanBeUsed(this IButtonInfo info, bool controlIsReadOnly)
        {
            return
                !info.Disabled
                && (info.ReadOnly || !controlIsReadOnly);
        }
    }
}
