// Stand-in for DevExpress XtraTab, written for this project on Windows Forms' TabControl (not DevExpress code).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage { }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    /// <summary>
    /// Carries only the new page, unlike DevExpress's arguments, which also give the previous one
    /// as PrevPage.
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage page) => Page = page;
        public XtraTabPage Page { get; }
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage pending;
        // A page set before it is added is selected when it is added.
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set { if (value != null && TabPages.Contains(value)) SelectedTab = value; else pending = value; }
        }
        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
        public event TabPageChangedEventHandler SelectedPageChanged;
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(SelectedTabPage));
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == pending) { pending = null; SelectedTab = (TabPage)e.Control; }
        }
        /// <summary>
        /// Both are empty here, so nothing is deferred between them, unlike DevExpress.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
