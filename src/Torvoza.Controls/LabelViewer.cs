/*
 * User control that shows label rows in a read-only grid and reapplies its column captions each
 * time the data source changes. Reset clears the table and raises GetGoodsLabelData, which gives a
 * handler the chance to supply new rows through DataSource. AppendFieldList adds captions or
 * overrides the fixed ones at that same moment.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Torvoza.Common;

namespace Torvoza.Controls
{
    /// <summary>标签明细</summary>
    public class LabelViewer : UserControl
    {
        public DevGridView gridView1 = new DevGridView();
        private DevGridControl gridControl1 = new DevGridControl { Dock = DockStyle.Fill };

        /// <summary>附加字段的标题</summary>
        public Dictionary<string, string> AppendFieldList { get; set; }

        /// <summary>需要标签表时（重置后）</summary>
        public event EventHandler<CommonCustomerEventArgs> GetGoodsLabelData;

        public LabelViewer()
        {
            gridView1.GridControl = gridControl1;
            gridControl1.MainView = gridView1;
            gridView1.OptionsBehavior.Editable = false;
            Controls.Add(gridControl1);
            gridControl1.DataSourceChanged += gridControl1_DataSourceChanged;
        }

        /// <summary>标签数据，即表格的数据源</summary>
        public DataTable DataSource
        {
            get { return gridControl1.DataSource as DataTable; }
            set { gridControl1.DataSource = value; }
        }

        /// <summary>清空标签，并请求新的标签表</summary>
        public void Reset()
        {
            DataSource = null;
            // Because the table is cleared first, the grid stays empty when no handler is attached
            // or when a handler sets no table.
            if (GetGoodsLabelData != null) GetGoodsLabelData(this, new CommonCustomerEventArgs());
        }

        private void gridControl1_DataSourceChanged(object sender, EventArgs e)
        {
            Dictionary<string, string> parmDic = new Dictionary<string, string>();
            parmDic.Add("LabelNo", "标签号");
            parmDic.Add("Goods_No", "货号");
            parmDic.Add("Goods_Name", "货品名称");
            parmDic.Add("ColorID", "颜色编号");
            parmDic.Add("Color", "颜色说明");
            parmDic.Add("Long", "内长");
            parmDic.Add("Size", "尺码");
            parmDic.Add("Quantity", "数量");
            // The appended entries are applied after the fixed captions, so an entry with the same
            // key replaces the fixed caption. A change to AppendFieldList takes effect only at the
            // next data-source change.
            if (AppendFieldList != null)
                foreach (KeyValuePair<string, string> field in AppendFieldList) parmDic[field.Key] = field.Value;
            // Passing false keeps unlisted columns visible.
            LanguageManager.GridViewSetCaption(gridView1, "", parmDic, false);
        }
    }
}
