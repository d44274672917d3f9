/*
 * Modal picker over FilterTable. On load it binds the table, shows only the FieldList columns with
 * their FieldCaptionList captions, and seeds the filter box with FilterValueID. Typing refilters
 * the rows on the FilterFieldID column. OK, Enter or a double-click stores the focused row in
 * DataRowReturn and sets DialogResult.OK. All these properties are read at load, so set them
 * before showing the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Torvoza.Common;

namespace Torvoza.Controls
{
    /// <summary>选择列表：按字段过滤，双击、回车或确定返回所选行</summary>
    public class SelectForm : Form
    {
        /// <summary>过滤框查找的字段</summary>
        public string FilterFieldID { get; set; }
        /// <summary>选择的对象，显示于标题</summary>
        public string FilterTagID { get; set; }
        /// <summary>过滤框初始值</summary>
        public string FilterValueID { get; set; }
        public DataTable FilterTable { get; set; }
        public string[] FieldList { get; set; }
        public string[] FieldCaptionList { get; set; }
        /// <summary>选中的行</summary>
        public DataRow DataRowReturn { get; private set; }

        private TextBox txtFilter = new TextBox { Name = "txtFilter", Dock = DockStyle.Top };
        private DevGridControl gridControl1 = new DevGridControl { Name = "gridControl1", Dock = DockStyle.Fill };
        private DevGridView gridView1 = new DevGridView();

        public SelectForm()
        {
            Size = new System.Drawing.Size(900, 450);
            StartPosition = FormStartPosition.CenterParent;
            gridView1.GridControl = gridControl1;
            gridControl1.MainView = gridView1;
            gridView1.OptionsBehavior.Editable = false;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            Button btnOK = new Button { Name = "btnOK", Text = "确定" };
            btnOK.Click += (sender, e) => Pick();
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            // Enter reaches Pick through the OK button. OK carries no DialogResult of its own, so
            // the form stays open when no row is focused.
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // Controls added later dock first, so the buttons and the filter box take the edges
            // and the Fill grid gets the space that is left.
            Controls.Add(gridControl1);
            Controls.Add(txtFilter);
            Controls.Add(buttons);
            // Quotes are doubled so the text stays inside the literal, and Convert lets like match
            // non-string columns too. For example, the text 12 on the field Size gives
            // Convert([Size], 'System.String') like '%12%'.
            txtFilter.TextChanged += (sender, e) => gridView1.ActiveFilterString = txtFilter.Text == "" ? ""
                : string.Format("Convert([{0}], 'System.String') like '%{1}%'", FilterFieldID, txtFilter.Text.Replace("'", "''"));
            gridControl1.DoubleClick += (sender, e) => Pick();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Text = "选择" + FilterTagID;
            Dictionary<string, string> captions = new Dictionary<string, string>();
            // A duplicate field, or a FieldCaptionList shorter than FieldList, throws here.
            for (int i = 0; i < FieldList.Length; i++) captions.Add(FieldList[i], FieldCaptionList[i]);
            gridControl1.DataSource = FilterTable;
            LanguageManager.GridViewSetCaption(gridView1, "", captions, true);
            for (int i = 0; i < FieldList.Length; i++) gridView1.Columns[FieldList[i]].VisibleIndex = i;
            // Setting the text raises TextChanged, so the initial filter is applied at once.
            txtFilter.Text = FilterValueID;
        }

        private void Pick()
        {
            DataRowReturn = gridView1.GetFocusedDataRow();
            if (DataRowReturn != null) DialogResult = DialogResult.OK;
        }
    }
}
