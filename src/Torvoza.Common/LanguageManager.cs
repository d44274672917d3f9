/*
 * Applies captions from a field-to-caption map to a grid view's columns, and returns any requested
 * text exactly as given.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Torvoza.Common
{
    /// <summary>界面语言：本程序只有一种语言</summary>
    public static class LanguageManager
    {
        /// <summary>设置列标题，onlyListed为true时隐藏未列出的列</summary>
        public static void GridViewSetCaption(GridView view, string formName, Dictionary<string, string> captions, bool onlyListed)
        {
            foreach (GridColumn column in view.Columns)
            {
                string caption;
                // Columns are matched by FieldName. A column missing from the map keeps its
                // caption, and when onlyListed is true it is hidden with VisibleIndex -1.
                if (captions.TryGetValue(column.FieldName, out caption)) column.Caption = caption;
                else if (onlyListed) column.VisibleIndex = -1;
            }
        }

        /// <summary>取文本</summary>
        public static string GetLanguage(string key, string formName, string text)
        {
            return text;
        }
    }
}
