/*
 * A TreeView without connecting lines that selects full rows and is drawn with the Explorer visual
 * style through uxtheme.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WinForms
{
    public class NativeTreeView : TreeView
    {
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        static extern int SetWindowTheme(System.IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        public NativeTreeView()
        {
            this.ShowLines = false;
            this.FullRowSelect = true;
        }

        protected override void CreateHandle()
        {
            // The theme call needs a window handle, so it runs after the base creates one.
            base.CreateHandle(); 
            SetWindowTheme(this.Handle, "Explorer", null);
        }
    }
}
