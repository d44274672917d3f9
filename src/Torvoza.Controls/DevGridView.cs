/*
 * Grid view that shows numeric zeros as blank cells when DisplayZeros is false.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;

namespace Torvoza.Controls
{
    /// <summary>ERP表格视图</summary>
    public class DevGridView : GridView
    {
        /// <summary>是否显示数值0，false时显示为空</summary>
        public bool DisplayZeros { get; set; } = true;
        public bool AllowAddRow { get; set; }
        public bool AllowDeleteRow { get; set; }
        public bool AllowSetEditColumnColor { get; set; }
        public bool ShowDeleteMessage { get; set; }

        public DevGridView()
        {
            CustomColumnDisplayText += (sender, e) =>
            {
                // Only int, long, decimal and double values are checked, so a zero of any other
                // numeric type still shows; the test is made after converting to double.
                if (!DisplayZeros && (e.Value is int || e.Value is long || e.Value is decimal || e.Value is double)
                    && Convert.ToDouble(e.Value) == 0) e.DisplayText = "";
            };
        }
    }
}
