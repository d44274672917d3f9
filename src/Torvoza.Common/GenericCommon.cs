/*
 * Null-tolerant helpers over tables, controls and grid views: row checks, Select filtering,
 * recursive control lookup, column best fit, and wrapping a table in a new DataSet.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace Torvoza.Common
{
    /// <summary>通用方法</summary>
    public static class GenericCommon
    {
        /// <summary>表是否有数据行</summary>
        public static bool IsHasRow(DataTable dt)
        {
            return dt != null && dt.Rows.Count > 0;
        }

        /// <summary>按条件查询数据行</summary>
        public static DataRow[] GetDataRowArrayByDataTableSelect(DataTable dt, string filter)
        {
            // A null table gives null, not an empty array, and the filter uses DataTable.Select
            // expression syntax.
            return dt == null ? null : dt.Select(filter);
        }

        /// <summary>按条件查询第一行，无则返回null</summary>
        public static DataRow GetDataRowByDataTableSelect(DataTable dt, string filter)
        {
            DataRow[] drs = GetDataRowArrayByDataTableSelect(dt, filter);
            return drs == null || drs.Length == 0 ? null : drs[0];
        }

        /// <summary>在控件集合及其子控件中按名称查找控件</summary>
        public static Control FindControl(string name, Control.ControlCollection controls)
        {
            // Passing true searches every nested child control, and of several matches the first
            // one found is returned.
            Control[] found = controls.Find(name, true);
            return found.Length == 0 ? null : found[0];
        }

        /// <summary>列宽自适应</summary>
        public static void GridViewBestFitColumns(GridView view)
        {
            view.BestFitColumns();
        }

        /// <summary>将表放入数据集</summary>
        public static DataSet GetDataTableDataSet(DataTable dt)
        {
            DataSet ds = new DataSet();
            // A DataTable can belong to only one DataSet, so Add throws when the table is already
            // in another set.
            ds.Tables.Add(dt);
            return ds;
        }
    }
}
