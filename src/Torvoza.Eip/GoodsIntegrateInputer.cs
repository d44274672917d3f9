/*
 * Wraps a BarcodeScan and exposes box scanning as a flag, plus an F2 handler that switches the
 * quantity sign between entry and reversal.
 */
using System.Windows.Forms;

namespace Torvoza.Eip
{
    /// <summary>货品综合录入：条码扫描，F2切换录入/对冲</summary>
    public class GoodsIntegrateInputer : UserControl
    {
        public BarcodeScan barcodeScan1 = new BarcodeScan { Name = "barcodeScan1", Dock = DockStyle.Fill };

        public GoodsIntegrateInputer()
        {
            Controls.Add(barcodeScan1);
        }

        /// <summary>是否可扫描箱条码</summary>
        public bool UseBoxScan
        {
            get { return (barcodeScan1.ScanType & BarcodeScan.ScanEnum.Box) != 0; }
            // Only the Box bit is set or cleared; the Goods and Label bits keep their current
            // values.
            set { barcodeScan1.ScanType = value ? barcodeScan1.ScanType | BarcodeScan.ScanEnum.Box : barcodeScan1.ScanType & ~BarcodeScan.ScanEnum.Box; }
        }

        /// <summary>热键F2：录入与对冲（数量1/-1）切换</summary>
        public void SwitchInput(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.F2) return;
            // Negates whatever the box holds, so 1 becomes -1 and 3 becomes -3. Setting Handled
            // marks F2 as dealt with.
            barcodeScan1.GetQtSpinEdit.Value = -barcodeScan1.GetQtSpinEdit.Value;
            e.Handled = true;
        }

        /// <summary>光标置于条码框</summary>
        public new bool Focus()
        {
            return barcodeScan1.Focus();
        }
    }
}
