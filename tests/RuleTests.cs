/*
 * Checks the message each scanning mode gives when it refuses a scan, and that refused scans
 * change no counts.
 */
using System.Windows.Forms;
using Xunit;

namespace Torvoza.Eip.Tests
{
    /// <summary>The refusals the scanning rests on, in each mode.</summary>
    public class RuleTests
    {
        [Fact]
        public void BoxModeRefusesWhatTheBoxDoesNotHold()
        {
            using (Screen screen = new Screen())
            {
                // No box number has been typed yet, so the scan is refused first.
                screen.Scan("G1C1S");
                screen.Type("txtBoxNo", "B002");
                // ZZZ is no barcode, B002 holds no G2 and no M, and G1C1S2 brings two pieces where
                // B002 holds one.
                foreach (string code in new[] { "ZZZ", "G2C1S", "G1C1M", "G1C1S2" }) screen.Scan(code);
                Assert.Equal(new[] { "请录入需验箱的箱号", "条码[ZZZ]不存在", "当前箱号不包含该货品", "当前箱号不包含该货品", "超出当前箱该货品数量" }, screen.Messages);
                Assert.Equal(0, screen.View("dgBoxDetail").GetDataRow(0)["ScanQty"]);
            }
        }

        [Fact]
        public void NoticeModeRefusesWithoutBoxesOrPiecesToReverse()
        {
            using (Screen screen = new Screen())
            {
                // Notice mode first asks for a notice number; A002 has no boxes; in A001 nothing
                // has been scanned yet, so the reversal finds nothing.
                screen.Click(screen.Find<RadioButton>("radioBtnNotice"));
                screen.Scan("G1C1S");
                screen.LoadNotice("A002");
                screen.Scan("G1C1S");
                screen.LoadNotice("A001");
                screen.SwitchInput();
                screen.Scan("G1C1S");
                Assert.Equal(new[] { "请录入需验箱的通知单号", "未找到需验货的箱", "当前通知单的未完成箱中，未找到对冲的货品" }, screen.Messages);
                Assert.Equal(0, screen.View("dgGoodsDetail").RowCount);
            }
        }
    }
}
