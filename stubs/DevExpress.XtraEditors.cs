// Stand-in for DevExpress XtraEditors, written for this project on Windows Forms controls (not DevExpress code).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton { }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) => Button = button;
        public EditorButton Button { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        bool ro;
        internal Action Changed;
        public bool ReadOnly { get => ro; set { ro = value; Changed?.Invoke(); } }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public class RepositoryItemButtonEdit : RepositoryItem
    {
        /// <summary>
        /// This list starts empty, unlike DevExpress, whose ButtonEdit holds one default button, so
        /// ButtonClick here passes a null Button unless one is added.
        /// </summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }
}

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TextEdit : TextBox
    {
        bool setting;
        public TextEdit() : this(new RepositoryItem()) { }
        protected TextEdit(RepositoryItem p) { Properties = p; p.Changed = () => ReadOnly = p.ReadOnly; }
        public RepositoryItem Properties { get; }
        public bool IsModified { get; set; }
        public override string Text
        {
            get => base.Text;
            set { setting = true; base.Text = value; setting = false; IsModified = false; }
        }
        protected override void OnTextChanged(EventArgs e) { if (!setting) IsModified = true; base.OnTextChanged(e); }
    }

    public class ButtonEdit : TextEdit
    {
        ErrorProvider ep;
        public ButtonEdit() : base(new RepositoryItemButtonEdit())
        {
            var b = new EditButton { Text = "...", Dock = DockStyle.Right, Width = 20, Cursor = Cursors.Default, BackColor = SystemColors.Control, Font = new Font(FontFamily.GenericSansSerif, 6) };
            b.MouseDown += (s, e) => Focus();
            b.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(Properties.Buttons.Count > 0 ? Properties.Buttons[0] : null));
            Controls.Add(b);
        }
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        public event ButtonPressedEventHandler ButtonClick;
        public string ErrorText
        {
            get => ep?.GetError(this) ?? "";
            set => (ep ??= new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink }).SetError(this, value ?? "");
        }
        protected override void Dispose(bool disposing) { if (disposing) ep?.Dispose(); base.Dispose(disposing); }
        // Not selectable: a click focuses the text box, not the button.
        class EditButton : Button { public EditButton() => SetStyle(ControlStyles.Selectable, false); }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true; // sized to its text, as DevExpress' label is
            Appearance.Changed = () => { if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor; };
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            // The value is limited to ±99999 here, whereas a DevExpress SpinEdit with its default
            // MinValue and MaxValue of 0 is unbounded.
            Minimum = -99999;
            Maximum = 99999;
            Properties.Changed = () => ReadOnly = Properties.ReadOnly;
        }
        public RepositoryItem Properties { get; } = new RepositoryItem();
        public override void UpButton() { if (!ReadOnly) base.UpButton(); }
        public override void DownButton() { if (!ReadOnly) base.DownButton(); }
    }
}
