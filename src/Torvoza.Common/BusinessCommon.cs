/*
 * Shows prompts in a message box and focuses the first grid row whose field text equals a given
 * value.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Torvoza.Core;

namespace Torvoza.Common
{
    /// <summary>业务通用方法</summary>
    public static class BusinessCommon
    {
        /// <summary>提示信息</summary>
        public static void ShowMessage(string message)
        {
            MessageBox.Show(message, "提示");
        }

        /// <summary>定位到指定字段为该值的行</summary>
        public static void SetGirdViewFocusRow(GridView view, string fieldName, string value)
        {
            for (int i = 0; i < view.RowCount; i++)
            {
                // Null and DBNull cells read as "", so an empty value matches them; when no row
                // matches, the focus stays where it was.
                if (ConvertService.ConvertToString(view.GetDataRow(i)[fieldName]) == value)
                {
                    view.FocusedRowHandle = i;
                    return;
                }
            }
        }
    }
}
