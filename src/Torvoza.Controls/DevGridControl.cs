using DevExpress.XtraGrid;

namespace Torvoza.Controls
{
    /// <summary>ERP表格控件</summary>
    public class DevGridControl : GridControl
    {
    }
}
