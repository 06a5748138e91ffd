using Utilities;

namespace WinForms.Nodes
{
    /// <summary>
    /// Name sets the tree text and sort order; DataSource is what SelectItem matches.
    /// </summary>
    public interface INodeInfo
    {
        string Name
        {
            get;
        }
        int ImageIndex
        {
            get;
        }
        object DataSource
        {
            get;
        }
        ISourceSet<INodeInfo> Children
        {
            get;
        }
        System.Collections.Generic.IEnumerable<IButtonInfo> GetMenuButtons();
    }
}
