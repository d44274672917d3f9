using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Data.Sqlite;
using Torvoza.Fgs.Agent;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torvoza.Eip.Tests
{
    /// <summary>The screen as the program starts it, on a new database with the rows below; driven by keys, its messages answered.</summary>
    sealed class Screen : IDisposable
    {
        // Notice A001: B001 (S 2, M 1), B002 (S 1), B003 examined. G2 is in no box; G1C1S2 is a box barcode of 2 pieces; L009 lies in B003. Notice A002 has no box.
        const string Rows = @"
insert into Warehouse values ('W01', '成品仓');
insert into Supply values ('S01', '华南制衣');
insert into WareArrival values ('A001', 'M-01', '2026-12-10', 'S01', 'W01', 'P001', 5, 500, ''), ('A002', 'M-02', '2026-12-11', 'S01', 'W01', 'P002', 0, 0, '');
insert into Box (BoxNo, ArrivalID, Purchase_ID, BoxType, Warehouse_No, BoxQty, Examiner, ExamineTime) values
  ('B001', 'A001', 'P001', '混码', 'W01', 3, null, null), ('B002', 'A001', 'P001', '单码', 'W01', 1, null, null),
  ('B003', 'A001', 'P001', '单码', 'W01', 1, 'someone', '2026-12-01 08:00:00');
insert into BoxDetail (BoxNo, Goods_No, ColorID, x1, x2) values ('B001', 'G1', 'C1', 2, 1), ('B002', 'G1', 'C1', 1, 0), ('B003', 'G1', 'C1', 1, 0);
insert into Goods values ('G1', '衬衫', 100), ('G2', '长裤', 80);
insert into Color values ('C1', '红色');
insert into Size values ('S', 'x1'), ('M', 'x2');
insert into Barcode (Barcode, Goods_No, ColorID, Size, Quantity) values
  ('G1C1S', 'G1', 'C1', 'S', 1), ('G1C1M', 'G1', 'C1', 'M', 1), ('G2C1S', 'G2', 'C1', 'S', 1), ('G1C1S2', 'G1', 'C1', 'S', 2);
insert into GoodsLabel (LabelNo, Goods_No, ColorID, Size, BoxNo) values
  ('L001', 'G1', 'C1', 'S', ''), ('L002', 'G1', 'C1', 'M', ''), ('L003', 'G1', 'C1', 'S', ''), ('L009', 'G1', 'C1', 'S', 'B003');";

        public readonly PackingExamineGoodsForm Form;
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Ticks on the UI thread, also inside a message box's modal loop, so a box raised during a
        /// key press gets closed and the press returns.
        /// </summary>
        readonly Timer answer = new Timer { Interval = 30 };
        /// <summary>
        /// A new file per screen, so no test sees rows left by another; Dispose deletes it.
        /// </summary>
        readonly string database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public Screen(bool labelMode = true)
        {
            // Settings first; the first data-layer call then makes the schema, which the rows and
            // the form need.
            Program.ReadSettings(new NameValueCollection { { "DatabaseFile", database }, { "UserID", "tester" }, { "GoodsLabelMode", labelMode.ToString() } });
            Generic.GetServerDate(); // the data layer makes the new database from its schema
            Query(Rows);
            answer.Tick += Answer;
            // Started before the form shows, so a message raised while loading is answered too.
            answer.Start();
            Form = new PackingExamineGoodsForm();
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>Reads and closes an open message box; picks the focused row of an open pick list.</summary>
        void Answer(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                // Matched by type name and read through its private text field; Messages keeps the
                // order in which the boxes were answered.
                if (open.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                    open.Close();
                }
                else if (open is Torvoza.Controls.SelectForm)
                {
                    open.AcceptButton.PerformClick();
                    open.Close(); // a list that OK did not close ends as cancelled
                }
            }
        }

        public GridView View(string grid) => (GridView)Find<GridControl>(grid).MainView;

        /// <summary>
        /// Single throws unless the name picks out exactly one control.
        /// </summary>
        public T Find<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

        /// <summary>Focuses the field, types the text into it as key messages, then presses the key (None: no key).</summary>
        public void Type(string field, string text, Keys key = Keys.Return)
        {
            Control control = Find<Control>(field);
            control.Focus();
            ((TextBoxBase)control).SelectAll();
            // Virtual-key codes of letters and digits equal their uppercase character codes, e.g.
            // 'g' becomes 0x47, Keys.G; WM_CHAR still carries the typed character.
            foreach (char c in text) Press(control, (Keys)char.ToUpperInvariant(c), c);
            if (key != Keys.None) Press(control, key, key == Keys.Return ? '\r' : '\0');
            Application.DoEvents();
        }

        /// <summary>Clicks the control with the left mouse button at the point (its top left by default).</summary>
        public void Click(Control control, Point point = default)
        {
            // lParam holds y in the high word and x in the low, e.g. (5, 3) gives 3 << 16 | 5 =
            // 196613; wParam 1 marks the left button held.
            Send(control, 0x201, 1, point.Y << 16 | point.X); // WM_LBUTTONDOWN
            Send(control, 0x202, 0, point.Y << 16 | point.X); // WM_LBUTTONUP
            Application.DoEvents();
        }

        /// <summary>A key as the keyboard sends it: down, its character unless the down was taken as a dialog key, up.</summary>
        static void Press(Control control, Keys key, char c)
        {
            if (!Send(control, 0x100, (int)key) && c != '\0') Send(control, 0x102, c); // WM_KEYDOWN, WM_CHAR
            Send(control, 0x101, (int)key); // WM_KEYUP
        }

        /// <summary>Hands the message to the control as the message loop does: pre-processing (dialog keys such as Tab), then its window procedure.</summary>
        static bool Send(Control control, int msg, int wParam, int lParam = 0)
        {
            Message m = Message.Create(control.Handle, msg, (IntPtr)wParam, (IntPtr)lParam);
            if (control.PreProcessMessage(ref m)) return true;
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { m });
            return false;
        }

        /// <summary>Scans a code with the barcode field.</summary>
        public void Scan(string code) => Type("txtBarcode", code);

        /// <summary>Switches between adding and reversing (F2).</summary>
        public void SwitchInput() => Type("txtBarcode", "", Keys.F2);

        /// <summary>Ticks 到货通知, types the notice number and leaves the field for the barcode field.</summary>
        public void LoadNotice(string arrivalId)
        {
            Click(Find<RadioButton>("radioBtnNotice"));
            // No key follows the number; the click on the barcode field is what moves focus out of
            // the notice field.
            Type("selNoticeID", arrivalId, Keys.None);
            Click(Find<Control>("txtBarcode"));
        }

        public DataTable Query(string sql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + database))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                DataTable dt = new DataTable();
                // All rows are read before the connection closes; a script of inserts leaves the
                // table empty.
                dt.Load(cmd.ExecuteReader());
                return dt;
            }
        }

        public void Dispose()
        {
            answer.Dispose();
            Form.Dispose();
            File.Delete(database);
        }
    }
}
