/*
 * Scan box that, on Enter, looks up the typed code first as a goods or box barcode and then as a
 * goods label, and publishes a hit as a one-row table. A ScanBefore handler can cancel the scan.
 * On success Barcode, Quantity, Row and, for labels, DtLable are set before ScanCompleted is
 * raised. ScanCompletedAfter follows once the box has been cleared and refocused.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Torvoza.Common;
using Torvoza.Core;
using Torvoza.Fgs.Agent;

namespace Torvoza.Eip
{
    /// <summary>条码扫描：条码框及数量，回车扫描</summary>
    public class BarcodeScan : UserControl
    {
        /// <summary>可扫描的条码种类</summary>
        [Flags]
        public enum ScanEnum { Goods = 1, Label = 2, Box = 4 }

        private TextEdit txtBarcode = new TextEdit { Name = "txtBarcode", Location = new System.Drawing.Point(45, 8), Width = 300 };
        private SpinEdit spinQuantity = new SpinEdit { Name = "spinQuantity", Location = new System.Drawing.Point(400, 8), Width = 60, Value = 1 };

        public event EventHandler<CommonCustomerEventArgs> ScanBefore;
        public event EventHandler<EventArgs> ScanCompleted;
        public event EventHandler<EventArgs> ScanCompletedAfter;

        public ScanEnum ScanType { get; set; } = ScanEnum.Goods | ScanEnum.Label;
        /// <summary>扫描的条码</summary>
        public string Barcode { get; private set; }
        /// <summary>本次扫描件数（对冲为负）</summary>
        public int Quantity { get; private set; }
        public bool IsLabelScan { get; private set; }
        /// <summary>货品行：Goods_No, Goods_Name, ColorID, Color, Long, Size, SizeFieldName, Quantity, Warehouse_No</summary>
        public DataRow Row { get; private set; }
        /// <summary>标签扫描时的标签明细</summary>
        public DataTable DtLable { get; private set; }
        /// <summary>货品入的仓库</summary>
        public string WarehouseNo { get; set; }
        public SpinEdit GetQtSpinEdit { get { return spinQuantity; } }

        public BarcodeScan()
        {
            Controls.Add(new Label { Text = "条码", Location = new System.Drawing.Point(5, 11), AutoSize = true });
            Controls.Add(txtBarcode);
            Controls.Add(new Label { Text = "数量", Location = new System.Drawing.Point(360, 11), AutoSize = true });
            Controls.Add(spinQuantity);
            txtBarcode.KeyDown += txtBarcode_KeyDown;
        }

        /// <summary>光标置于条码框</summary>
        public new bool Focus()
        {
            return txtBarcode.Focus();
        }

        private void txtBarcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            e.SuppressKeyPress = true;
            string code = txtBarcode.Text.Trim();
            if (code == "") return;

            bool completed = false;
            CommonCustomerEventArgs before = new CommonCustomerEventArgs();
            if (ScanBefore != null) ScanBefore(this, before);
            if (!before.Cancel)
            {
                DataTable dt = FindCode(code);
                // The same message appears when the barcode exists but its kind is not in
                // ScanType.
                if (dt == null) BusinessCommon.ShowMessage(string.Format("条码[{0}]不存在", code));
                else
                {
                    Barcode = code;
                    // The stored quantity is multiplied by the spin value. For example, a box of
                    // 12 scanned with -1 gives -12. A label always counts as 1.
                    Quantity = ConvertService.ConvertToInt(dt.Rows[0]["Quantity"]) * (int)spinQuantity.Value;
                    dt.Rows[0]["Quantity"] = Quantity;
                    // The lookup builds a fresh table on every scan, so adding Warehouse_No here
                    // cannot collide with an existing column.
                    dt.Columns.Add("Warehouse_No");
                    dt.Rows[0]["Warehouse_No"] = WarehouseNo ?? "";
                    Row = dt.Rows[0];
                    // Only a label scan exposes the whole table; a barcode scan resets DtLable to
                    // null.
                    DtLable = IsLabelScan ? dt : null;
                    if (ScanCompleted != null) ScanCompleted(this, new CommonCustomerEventArgs());
                    completed = true;
                }
            }
            //清空条码，准备下一次扫描
            txtBarcode.Text = "";
            txtBarcode.Focus();
            // This is raised after the box is cleared, so handlers see it empty. A cancelled or
            // failed scan raises neither completion event.
            if (completed && ScanCompletedAfter != null) ScanCompletedAfter(this, EventArgs.Empty);
        }

        /// <summary>按可扫描的种类查找条码，找不到返回null</summary>
        private DataTable FindCode(string code)
        {
            // The flag is reset before each lookup so a failed scan cannot keep the previous label
            // flag.
            IsLabelScan = false;
            DataTable dt = Query("Barcode", "t.Barcode", "t.Quantity", code);
            // A barcode row counts as Box when its quantity exceeds 1 and as Goods otherwise, and
            // it is accepted only if ScanType includes that kind. For example, quantity 6 with
            // ScanType Goods|Label is rejected and falls through to the label lookup.
            if (dt.Rows.Count > 0 && (ScanType & (ConvertService.ConvertToInt(dt.Rows[0]["Quantity"]) > 1 ? ScanEnum.Box : ScanEnum.Goods)) != 0) return dt;
            if ((ScanType & ScanEnum.Label) == 0) return null;
            // Label rows use the label number as the key column and a constant quantity of 1.
            dt = Query("GoodsLabel", "t.LabelNo", "1", code);
            IsLabelScan = dt.Rows.Count > 0;
            return IsLabelScan ? dt : null;
        }

        private static DataTable Query(string table, string keyField, string quantity, string code)
        {
            // Only code is bound as a parameter. The left joins keep rows whose goods, colour or
            // size is not found, and the size's FieldName is returned twice under two names.
            return Generic.Fill(new DataTable(table), string.Format(@"select {1}, t.Goods_No, g.Goods_Name, t.ColorID, c.Color, t.Long, t.Size,
                    s.FieldName, s.FieldName SizeFieldName, {2} Quantity
                from {0} t left join Goods g on g.Goods_No = t.Goods_No left join Color c on c.ColorID = t.ColorID left join Size s on s.Size = t.Size
                where {1} = @p0", table, keyField, quantity), code);
        }
    }
}
