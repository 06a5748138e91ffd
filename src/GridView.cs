/*
 * A DataGridView whose top-left header cell is read through its getter before the base creates the
 * window handle; only the act of reading matters, since the value is discarded.
 */
using System;
using System.Windows.Forms;
using Utilities;

namespace WinForms
{
    public class GridView : DataGridView
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            _ = TopLeftHeaderCell;

            base.OnHandleCreated(e);
        }
    }
}
