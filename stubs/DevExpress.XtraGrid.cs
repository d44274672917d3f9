// Stand-in for DevExpress XtraGrid on Windows Forms' DataGridView, written for this project (not DevExpress code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public class FormatInfo
    {
        /// <summary>
        /// FormatType is ignored in this stub: a non-empty FormatString is applied even with
        /// FormatType None, whereas DevExpress applies it only when FormatType is not None.
        /// </summary>
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }
    public class AppearanceObject
    {
        Color back, fore;
        internal Action Changed;
        public Color BackColor { get => back; set { back = value; Changed?.Invoke(); } }
        public Color ForeColor { get => fore; set { fore = value; Changed?.Invoke(); } }
    }
}

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false,
            // Its own BindingContext: rows bind at once, shown or not.
            BindingContext = new BindingContext()
        };
        BaseView main;
        object source;
        public GridControl()
        {
            Controls.Add(Grid);
            Grid.CellFormatting += (s, e) => View?.Format(e);
            Grid.CurrentCellChanged += (s, e) => View?.Sync(false);
            Grid.DoubleClick += (s, e) => OnDoubleClick(e);
        }
        GridView View => main as GridView;
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public BaseView MainView
        {
            get => main;
            set { main = value; if (value != null && value.GridControl != this) value.GridControl = this; View?.Bind(source as DataTable); }
        }
        public object DataSource
        {
            get => source;
            set { source = value; View?.Bind(value as DataTable); DataSourceChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler DataSourceChanged;
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        readonly GridView view;
        int visibleIndex;
        internal readonly DataGridViewTextBoxColumn Col;
        internal GridColumn(GridView v, string field, int index)
        {
            view = v;
            visibleIndex = index;
            FieldName = field;
            Col = new DataGridViewTextBoxColumn { Name = field, DataPropertyName = field, HeaderText = field, Tag = this };
        }
        public string FieldName { get; set; }
        public string Caption { get => Col.HeaderText; set => Col.HeaderText = value; }
        /// <summary>
        /// This only shows or hides the column. Unlike in DevExpress, a non-negative VisibleIndex
        /// does not move the column, which stays in the table's column order.
        /// </summary>
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; Col.Visible = value >= 0; } }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public void BestFit()
        {
            if (Col.DataGridView != null && Col.Visible && !view.OptionsView.ColumnAutoWidth)
                Col.DataGridView.AutoResizeColumn(Col.Index, DataGridViewAutoSizeColumnMode.AllCells);
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        internal readonly List<GridColumn> List = new List<GridColumn>();
        public GridColumn this[string fieldName] => List.Find(c => string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        public int Count => List.Count;
        public IEnumerator<GridColumn> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        GridControl control;
        public string Name { get; set; }
        // Setting it makes this view the control's main view.
        public GridControl GridControl
        {
            get => control;
            set { control = value; if (value != null && value.MainView != this) value.MainView = this; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ColumnView : BaseView { }

    public class ColumnViewOptionsBehavior
    {
        bool editable = true;
        internal Action Changed;
        public bool Editable { get => editable; set { editable = value; Changed?.Invoke(); } }
        /// <summary>
        /// Only stored here; in DevExpress it controls when a cell editor opens.
        /// </summary>
        public EditorShowMode EditorShowMode { get; set; }
    }

    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string text) { Column = column; Value = value; DisplayText = text; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle) => RowHandle = rowHandle;
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class GridViewAppearances { public AppearanceObject FocusedRow { get; } = new AppearanceObject(); }

    public class GridOptionsView
    {
        bool autoWidth = true;
        internal Action Changed;
        public bool ColumnAutoWidth { get => autoWidth; set { autoWidth = value; Changed?.Invoke(); } }
        /// <summary>
        /// ShowFooter, ShowGroupPanel and ShowFilterPanelMode are only stored here, while in
        /// DevExpress they show or hide the footer, group panel and filter panel.
        /// </summary>
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsCustomization
    {
        bool allowSort = true;
        internal Action Changed;
        public bool AllowSort { get => allowSort; set { allowSort = value; Changed?.Invoke(); } }
    }

    /// <summary>
    /// These menu, navigation and selection options are only stored here; DevExpress uses them to
    /// change the view's behaviour.
    /// </summary>
    public class GridOptionsMenu { public bool EnableColumnMenu { get; set; } = true; }
    public class GridOptionsNavigation { public bool AutoFocusNewRow { get; set; } public bool EnterMoveNextColumn { get; set; } }
    public class GridOptionsSelection { public bool InvertSelection { get; set; } }

    public class GridView : ColumnView
    {
        DataView view;
        string filter = "";
        int reported = -1;
        DataRow reportedRow;
        bool quiet;

        public GridView() => OptionsBehavior.Changed = OptionsView.Changed = OptionsCustomization.Changed = ApplyOptions;
        DataGridView Grid => GridControl?.Grid;
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowStyleEventHandler RowStyle;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        // DataView.RowFilter syntax; kept across DataSource changes.
        public string ActiveFilterString
        {
            get => filter;
            set { filter = value ?? ""; if (view != null) view.RowFilter = filter; }
        }
        public int RowCount => view?.Count ?? 0;
        public DataRow GetDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? view[rowHandle].Row : null;
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
        public int FocusedRowHandle
        {
            get => Grid?.CurrentCell?.RowIndex ?? -1;
            set { MoveTo(value); Sync(false); }
        }
        public void BestFitColumns() { foreach (var c in Columns) c.BestFit(); }

        void MoveTo(int row)
        {
            var col = Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
            if (col == null || row < 0 || row >= Grid.RowCount) return;
            Grid.CurrentCell = Grid.Rows[row].Cells[col.Index];
            Grid.ClearSelection();
            Grid.Rows[row].Selected = true;
        }

        // Rebuilds the columns from the table, then binds the grid to a DataView of it.
        internal void Bind(DataTable table)
        {
            var g = Grid;
            if (g == null) return;
            quiet = true;
            try
            {
                g.DataSource = null;
                var old = view;
                view = null;
                old?.Dispose();
                g.Columns.Clear();
                Columns.List.Clear();
                if (table == null) return;
                foreach (DataColumn c in table.Columns) Columns.List.Add(new GridColumn(this, c.ColumnName, c.Ordinal));
                g.Columns.AddRange(Columns.Select(c => (DataGridViewColumn)c.Col).ToArray());
                view = new DataView(table) { RowFilter = filter };
                // Quiet while the grid follows a change of the rows, then one check of the focus.
                view.ListChanged += (s, e) => quiet = true;
                ApplyOptions();
                g.DataSource = view;
                view.ListChanged += (s, e) => { if (s != view) return; quiet = false; if (g.CurrentCell == null) MoveTo(0); Sync(false); };
                MoveTo(0);
            }
            finally { quiet = false; Sync(true); }
        }

        internal void Sync(bool always)
        {
            int prev = reported, now = FocusedRowHandle;
            var row = GetDataRow(now);
            if (quiet || now == prev && row == reportedRow && !always) return;
            reported = now;
            reportedRow = row;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now));
        }

        void ApplyOptions()
        {
            var g = Grid;
            if (g == null) return;
            g.ReadOnly = !OptionsBehavior.Editable;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            foreach (DataGridViewColumn c in g.Columns)
                c.SortMode = OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            g.PerformLayout(); // Mono fits Fill columns on layout only
        }

        internal void Format(DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= RowCount || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn col)) return;
            string f = col.DisplayFormat.FormatString;
            object v = e.Value;
            string text = string.IsNullOrEmpty(f) || v is DBNull ? Convert.ToString(v)
                : f.Contains("{0") ? string.Format(f, v) : v is IFormattable x ? x.ToString(f, null) : Convert.ToString(v);
            if (CustomColumnDisplayText != null)
            {
                var a = new CustomColumnDisplayTextEventArgs(col, v, text);
                CustomColumnDisplayText(this, a);
                text = a.DisplayText;
            }
            e.Value = text;
            e.FormattingApplied = true;
            var rs = new RowStyleEventArgs(e.RowIndex);
            RowStyle?.Invoke(this, rs);
            if (!rs.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = rs.Appearance.BackColor;
            var sel = Appearance.FocusedRow.BackColor;
            if (!sel.IsEmpty)
            {
                e.CellStyle.SelectionBackColor = sel;
                e.CellStyle.SelectionForeColor = sel.GetBrightness() > 0.5 ? Color.Black : Color.White;
            }
        }
    }
}
