/*
 * Drives the packing examination form through a Screen, which seeds a fresh database, shows the
 * form and answers its message boxes and pick lists, so each test can type, scan and click as a
 * worker would. Each test then checks the grids, the captured messages and the saved rows. The
 * expected counts follow from the seeded rows: notice A001 holds boxes B001 (two S and one M of
 * G1), B002 (one S) and B003, which is already examined.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Torvoza.Controls;
using Xunit;

namespace Torvoza.Eip.Tests
{
    /// <summary>What a warehouse worker does on the screen, one test each.</summary>
    public class ExaminationTests
    {
        /// <summary>
        /// Label mode adds a second tab page, so the caption of the last page tells the modes
        /// apart: two pages ending in labels, or one page of goods.
        /// </summary>
        [Theory, InlineData(true, 2), InlineData(false, 1)]
        public void StartOpensBoxModeWithCaptionsAndLabelTabInLabelMode(bool labelMode, int tabs)
        {
            // Each Screen builds its own temporary database and form, and disposing it deletes the
            // file, so the tests share no state.
            using (Screen screen = new Screen(labelMode))
            {
                Assert.True(screen.Find<RadioButton>("radioBtnBoxNo").Checked);
                // Box number mode is the starting mode, so the notice field starts disabled.
                Assert.False(screen.Find<ButtonEdit>("selNoticeID").Enabled);
                XtraTabControl pages = screen.Find<XtraTabControl>("xtraTabControl2");
                Assert.Equal(tabs, pages.TabPages.Count);
                Assert.Equal(labelMode ? "标签明细" : "货品明细", pages.TabPages[tabs - 1].Text);
                GridView goods = screen.View("dgGoodsDetail");
                Assert.Equal("货号", goods.Columns["Goods_No"].Caption);
                // The goods grid keeps BoxNo as a column but hides it; a VisibleIndex of -1 means
                // the column is not shown.
                Assert.Equal(-1, goods.Columns["BoxNo"].VisibleIndex);
            }
        }

        [Fact]
        public void LoadBoxByNumberRefusesUnknownAndExaminedBoxes()
        {
            using (Screen screen = new Screen())
            {
                screen.Type("txtBoxNo", "B001");
                GridView boxes = screen.View("dgBoxDetail");
                Assert.Equal(1, boxes.RowCount);
                // BoxQty 3 is B001's seeded total, two S plus one M, and nothing has been scanned
                // yet.
                Assert.Equal(new object[] { "B001", "未装箱", 3, 0 }, Cells(boxes.GetDataRow(0), "BoxNo", "ExamineStatus", "BoxQty", "ScanQty"));
                Assert.Equal("扫描数量", boxes.Columns["ScanQty"].Caption);

                // B404 has no Box row and B003 already has an examiner, so both are refused with
                // the same message and the field is cleared for the next entry.
                screen.Type("txtBoxNo", "B404");
                screen.Type("txtBoxNo", "B003");
                Assert.Equal(new[] { "箱号不存在或已完成验货", "箱号不存在或已完成验货" }, screen.Messages);
                Assert.Equal("", screen.Find<TextEdit>("txtBoxNo").Text);
            }
        }

        [Fact]
        public void LoadNoticeFromListOrByNumber()
        {
            using (Screen screen = new Screen())
            {
                // A404 has no WareArrival row; the Screen's timer reads the text of the message
                // box, records it and closes the box.
                screen.LoadNotice("A404");
                ButtonEdit notice = screen.Find<ButtonEdit>("selNoticeID");
                Assert.Equal("不存在该单号！", Assert.Single(screen.Messages.Distinct())); // Mono validates once per nested container
                Assert.Equal("A404", notice.Text);
                Assert.Equal(0, screen.View("dgBoxDetail").RowCount);

                // The field's embedded button opens the pick list, and the Screen accepts its
                // focused row, here A001; all three boxes load, the examined B003 included.
                screen.Click(notice.Controls.OfType<Button>().Single());
                Assert.Equal("A001", notice.Text);
                GridView boxes = screen.View("dgBoxDetail");
                Assert.Equal(new[] { "B001 未装箱", "B002 未装箱", "B003 已完成" },
                    Enumerable.Range(0, boxes.RowCount).Select(i => boxes.GetDataRow(i)["BoxNo"] + " " + boxes.GetDataRow(i)["ExamineStatus"]));
            }
        }

        /// <summary>
        /// Runs once per mode: the last piece is label L002 in label mode and barcode G1C1M
        /// otherwise, both for G1 C1 in size M.
        /// </summary>
        [Theory, InlineData(true), InlineData(false)]
        public void ExamineBoxByScanningSavesTheFullBox(bool labelMode)
        {
            using (Screen screen = new Screen(labelMode))
            {
                screen.Type("txtBoxNo", "B001");
                // G1C1S2 counts two pieces at once, so B001 reaches 2 of 3 and is only partly
                // examined.
                screen.Scan("G1C1S2");
                GridView boxes = screen.View("dgBoxDetail");
                Assert.Equal(new object[] { "已装部分", 2 }, Cells(boxes.GetDataRow(0), "ExamineStatus", "ScanQty"));

                screen.Scan(labelMode ? "L002" : "G1C1M");
                // The third piece completes the box, which takes the configured user as examiner
                // and shows the box-full status without any message box.
                Assert.Equal(new object[] { "已完成", 3, "tester" }, Cells(boxes.GetDataRow(0), "ExamineStatus", "ScanQty", "Examiner"));
                Assert.Equal(2, screen.View("dgGoodsDetail").RowCount);
                Assert.Equal("箱满", screen.Find<Label>("labBoxFullStatus").Text);
                Assert.Equal("", screen.Find<TextEdit>("txtBoxNo").Text);
                Assert.Empty(screen.Messages);
                DataRow saved = screen.Query("select Examiner, ExamineTime from Box where BoxNo = 'B001'").Rows[0];
                Assert.Equal("tester", saved["Examiner"]);
                // The saved time is text in this format, so it is compared with the grid's
                // DateTime formatted the same way.
                Assert.Equal(((DateTime)boxes.GetDataRow(0)["ExamineTime"]).ToString("yyyy-MM-dd HH:mm:ss"), saved["ExamineTime"]);
                // Only label mode writes the box number onto the scanned label; otherwise L002
                // keeps its empty BoxNo.
                Assert.Equal(labelMode ? "B001" : "", screen.Query("select BoxNo from GoodsLabel where LabelNo = 'L002'").Rows[0][0]);
            }
        }

        [Fact]
        public void ExamineNoticeByScanningFillsTheFirstUnfinishedBox()
        {
            using (Screen screen = new Screen())
            {
                screen.LoadNotice("A001");
                // Trace: the first two S fill B001's two S, so the third S goes to B002 and
                // finishes it; G2 is in no box and is refused; the M then finishes B001, and no
                // box of A001 is left open.
                foreach (string code in new[] { "G1C1S", "G1C1S", "G1C1S", "G2C1S", "G1C1M" }) screen.Scan(code);
                GridView boxes = screen.View("dgBoxDetail");
                Assert.Equal(new[] { "B001 已完成 3", "B002 已完成 1", "B003 已完成 0" },
                    Enumerable.Range(0, 3).Select(i => string.Join(" ", Cells(boxes.GetDataRow(i), "BoxNo", "ExamineStatus", "ScanQty"))));
                Assert.Equal(new[] { "当前通知单的未完成箱中，不存在该货品或超出通知单数量", "当前通知单装箱完毕" }, screen.Messages);
                // Finishing the notice clears the notice field.
                Assert.Equal("", screen.Find<ButtonEdit>("selNoticeID").Text);
                // B003 was examined before and keeps its earlier examiner.
                Assert.Equal(new object[] { "tester", "someone" }, screen.Query("select Examiner from Box where BoxNo in ('B002', 'B003') order by BoxNo").Rows.Cast<DataRow>().Select(r => r[0]));
            }
        }

        [Fact]
        public void ReversePieceTakesItBackOut()
        {
            using (Screen screen = new Screen())
            {
                screen.Type("txtBoxNo", "B001");
                screen.Scan("G1C1S");
                // F2 turns the quantity to -1, so the next scan takes a piece out instead of
                // adding one.
                screen.SwitchInput();
                Assert.Equal(-1, screen.Find<SpinEdit>("spinQuantity").Value);
                screen.Scan("G1C1S");
                Assert.Equal(0, screen.View("dgGoodsDetail").RowCount);
                Assert.Equal(0, screen.View("dgBoxDetail").GetDataRow(0)["ScanQty"]);
                // No M was scanned, so there is nothing to reverse and the scan is refused.
                screen.Scan("G1C1M");
                Assert.Equal(new[] { "未找到对冲的货品" }, screen.Messages);
            }
        }

        [Fact]
        public void GoodsLabelsAreListedUnderTheirBoxAndChecked()
        {
            using (Screen screen = new Screen())
            {
                screen.Type("txtBoxNo", "B001");
                // The second L001 is refused as already in B001, L009 is refused because its BoxNo
                // is B003, and G1C1S adds a second piece.
                foreach (string code in new[] { "L001", "L001", "L009", "G1C1S" }) screen.Scan(code);
                screen.SwitchInput();
                // Reversing L003 is refused because it was never scanned; reversing L001 then
                // removes it from the label list, which leaves only the G1C1S piece.
                screen.Scan("L003");
                screen.Scan("L001");
                Assert.Equal(new[] { "该标签已经存在于箱号[B001]", "标签L009已被装入箱号[B003]", "未找到对冲的该货品" }, screen.Messages);
                LabelViewer labels = screen.Find<LabelViewer>("labelViewer1");
                Assert.Equal(0, labels.DataSource.Rows.Count);
                Assert.Equal(1, screen.View("dgBoxDetail").GetDataRow(0)["ScanQty"]);
            }
        }

        [Fact]
        public void ClickingABoxShowsItsGoodsAndLabelsInStatusColours()
        {
            using (Screen screen = new Screen())
            {
                screen.LoadNotice("A001");
                // L001 and the first G1C1S fill B001's two S, and the second G1C1S goes on to B002
                // and finishes it, so B001 stays partly examined.
                foreach (string code in new[] { "L001", "G1C1S", "G1C1S" }) screen.Scan(code);
                GridView boxes = screen.View("dgBoxDetail"), goods = screen.View("dgGoodsDetail");
                GridView labels = screen.Find<LabelViewer>("labelViewer1").gridView1;
                // The box grid paints through a hosted DataGridView, so clicks and formatting go
                // to that inner control.
                DataGridView grid = screen.Find<DevGridControl>("dgBoxDetail").Controls.OfType<DataGridView>().Single();
                foreach (int box in new[] { 0, 1 })
                {
                    // The offset puts the click inside the first cell of the row rather than on
                    // its border.
                    screen.Click(grid, grid.GetCellDisplayRectangle(0, box, false).Location + new System.Drawing.Size(5, 5));
                    Assert.Equal(box, boxes.FocusedRowHandle);
                    Assert.Equal(new[] { boxes.GetDataRow(box)["BoxNo"] }, Enumerable.Range(0, goods.RowCount).Select(i => goods.GetDataRow(i)["BoxNo"]));
                    // Only B001 holds a label, L001, so its row shows one label and B002's row
                    // shows none.
                    Assert.Equal(1 - box, labels.RowCount);
                }
                // The partly examined B001 is painted LightGreen; the finished B002 and B003 are
                // painted in the control colour.
                Assert.Equal(new[] { System.Drawing.Color.LightGreen, System.Drawing.SystemColors.ControlLight, System.Drawing.SystemColors.ControlLight },
                    Enumerable.Range(0, 3).Select(row => RowColour(grid, row)));
            }
        }

        [Fact]
        public void VoiceSpeaksTheBoxOnEachScanAndWhenFull()
        {
            using (Screen screen = new Screen())
            {
                string spoken = Path.GetTempFileName();
                // Standard error (descriptor 2) is pointed at a temp file during the scans, and a
                // duplicate is kept to restore it; the spoken text is then read back line by line.
                int saved = dup(2), file = open(spoken, 1 | 512, 0); // O_WRONLY | O_TRUNC
                dup2(file, 2);
                screen.Type("txtBoxNo", "B001");
                // This scan leaves B001 unfinished, so the current box is announced; B002 holds
                // one piece, so its single scan fills it and the full box is announced.
                screen.Scan("G1C1S");
                screen.Type("txtBoxNo", "B002");
                screen.Scan("G1C1S");
                // Descriptor 2 is restored before reading, which keeps later output away from the
                // file that is then deleted.
                dup2(saved, 2);
                close(file);
                Assert.Equal(new[] { "当前扫描箱号B0 0 1 ", "箱号B0 0 2 已满箱" }, File.ReadAllLines(spoken));
                File.Delete(spoken);
            }
        }

        /// <summary>
        /// Descriptor calls from the C library, used only to capture standard error.
        /// </summary>
        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int open(string path, int flags, int mode);
        [DllImport("libc")] static extern int close(int fd);

        /// <summary>
        /// Returns the named cells in order, so one assertion can compare several columns.
        /// </summary>
        static object[] Cells(DataRow row, params string[] columns) => columns.Select(c => row[c]).ToArray();

        /// <summary>The background the grid paints the row with.</summary>
        static System.Drawing.Color RowColour(DataGridView grid, int row)
        {
            // OnCellFormatting is protected, so it is invoked through reflection; the grid's
            // formatting handlers fill the passed style, and its back colour is the row's paint
            // colour.
            DataGridViewCellFormattingEventArgs e = new DataGridViewCellFormattingEventArgs(0, row, "", typeof(string), new DataGridViewCellStyle());
            typeof(DataGridView).GetMethod("OnCellFormatting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { e });
            return e.CellStyle.BackColor;
        }
    }
}
