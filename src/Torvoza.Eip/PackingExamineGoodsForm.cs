/*
 * Runs a packing check: the user loads the boxes of one box number or of an arrival notice, then
 * scans goods or goods labels against them. ScanBefore refuses a scan when no open box is loaded.
 * ScanCompleted picks the target box through GetCurrentBoxNoByScan, merges the quantity into the
 * goods table and, in label mode, into the label table, and adds it to the box's ScanQty. When
 * ScanQty equals BoxQty, the box is marked complete on the server and in the grid, and
 * ScanCompletedAfter clears the input for the next entry. Reset clears the shared tables whenever
 * the mode or the source changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Torvoza.Common;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Fgs.Agent;
using DevExpress.XtraGrid.Columns;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System.IO;
using System.Media;
using System.Text.RegularExpressions;

namespace Torvoza.Eip
{
    /// <summary>
    /// The form holds three pieces of state: the box detail table loaded from the server, the goods
    /// detail table built up from scans, and an optional label viewer that is created only when
    /// label mode is on.
    /// </summary>
    public class PackingExamineGoodsForm : Torvoza.Controls.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private Torvoza.Controls.DevGridControl dgBoxDetail;
        private GoodsIntegrateInputer goodsIntegrateInputer1;
        private System.Windows.Forms.Label labBoxNo;
        private System.Windows.Forms.Label labBoxFullStatus;
        private System.Windows.Forms.RadioButton radioBtnBoxNo;
        private System.Windows.Forms.RadioButton radioBtnNotice;
        private DevExpress.XtraEditors.TextEdit txtBoxNo;
        private DevExpress.XtraEditors.LabelControl labExplain;
        private System.Windows.Forms.CheckBox chkVoicePromptBoxFull;
        private System.Windows.Forms.CheckBox chkVoicePromptBoxNo;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private Torvoza.Controls.DevGridControl dgGoodsDetail;
        private Torvoza.Controls.DevGridView gvGoodsDetail;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.ButtonEdit selNoticeID;
        private Torvoza.Controls.DevGridView gvBoxDetail;
        /// <summary>
        /// Set in Load from InitLabelViewerControl and left null when the global label mode is off.
        /// Every use of it in this form is either guarded by a null check or reached only through
        /// one.
        /// </summary>
        private LabelViewer labelViewer1 = null;

        //箱明细
        private DataTable _DtBoxDetail = null;
        //货品明细
        private DataTable _DtGoodsDetail = null;
        //是否扫描完成后设置焦点
        private bool isNeedFocus = false;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PackingExamineGoodsForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        #region Event Function
        /// <summary>
        /// Handlers are wired here, not in the designer code. The DataSourceChanged handlers must
        /// be attached before InitGoodsData binds the goods table, so that its captions are set on
        /// that first binding.
        /// </summary>
        private void PackingExamineGoods_Load(object sender, System.EventArgs e)
        {
            //初始化
            labBoxNo.Text = "";
            // Calls the mode handler by hand so the box-number mode's input states and a Reset
            // apply at start. The designer checks radioBtnBoxNo but wires CheckedChanged only on
            // radioBtnNotice, which still fires when either button in the pair is toggled.
            radioButton_CheckedChanged(radioBtnBoxNo, null);

            //初始化标签显示控件
            labelViewer1 = InitLabelViewerControl();
            if (labelViewer1 != null)
            {
                labelViewer1.AppendFieldList = new Dictionary<string, string>();
                labelViewer1.GetGoodsLabelData += new EventHandler<CommonCustomerEventArgs>(labelViewer1_GetGoodsLabelData);

                // Hides the BoxNo column each time the label grid gets a new source, since that
                // grid is filtered to a single box anyway.
                labelViewer1.gridView1.GridControl.DataSourceChanged += new EventHandler(GridControl_DataSourceChanged);
            }
            //增加页面切换事件
            xtraTabControl2.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(xtraTabControl2_SelectedPageChanged);

            //装箱明细改变事件
            this.dgBoxDetail.DataSourceChanged += new EventHandler(dgBoxDetail_DataSourceChanged);
            #region rowSelected
            // Selecting a box row filters both the goods grid and the label grid to that box.
            this.gvBoxDetail.FocusedRowChanged += new FocusedRowChangedEventHandler(gvBoxDetail_FocusedRowChanged);
            #endregion
            //货品明细改变事件
            this.dgGoodsDetail.DataSourceChanged += new EventHandler(dgGoodsDetail_DataSourceChanged);



            //初始化扫描完后事件
            goodsIntegrateInputer1.barcodeScan1.ScanCompleted += new EventHandler<EventArgs>(barcodeScan1_ScanCompleted);
            // ScanBefore can cancel a scan. ScanCompletedAfter reads isNeedFocus, which ScanBefore
            // clears and ScanCompleted sets when a box fills.
            goodsIntegrateInputer1.barcodeScan1.ScanBefore += new EventHandler<CommonCustomerEventArgs>(barcodeScan1_ScanBefore);
            goodsIntegrateInputer1.barcodeScan1.ScanCompletedAfter += new EventHandler<EventArgs>(barcodeScan1_ScanCompletedAfter);

            // ScanType is a flag set, so OR-ing in Box adds box scanning and keeps whatever types
            // the scanner already had.
            goodsIntegrateInputer1.barcodeScan1.ScanType = goodsIntegrateInputer1.barcodeScan1.ScanType | BarcodeScan.ScanEnum.Box;

            #region gvBoxDetail
            //样式改变    
            this.gvBoxDetail.RowStyle += new RowStyleEventHandler(gvBoxDetail_RowStyle);
            ((ColumnViewOptionsBehavior)this.gvBoxDetail.OptionsBehavior).Editable = false;
            #endregion
            ((ColumnViewOptionsBehavior)this.gvGoodsDetail.OptionsBehavior).Editable = false;

            //初始化货品明细
            InitGoodsData();
            // Sets the focused box row's background to white; the status colours come from
            // gvBoxDetail_RowStyle.
            this.gvBoxDetail.Appearance.FocusedRow.BackColor = System.Drawing.Color.White;
            // Makes the scanner's quantity editor read-only so the user can't type a quantity.
            goodsIntegrateInputer1.barcodeScan1.GetQtSpinEdit.Properties.ReadOnly = true;
        }
        void GridControl_DataSourceChanged(object sender, EventArgs e)
        {
            // The column is looked up by name and may be absent, so it is checked first; a
            // VisibleIndex of -1 hides it.
            if (labelViewer1.gridView1.Columns["BoxNo"] != null)
            {
                labelViewer1.gridView1.Columns["BoxNo"].VisibleIndex = -1;
            }
        }

        void gvBoxDetail_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative row handles, such as group rows or the new-item row, have no DataRow to
            // read.
            if (e.RowHandle < 0)
                return;
            DataRow dr = this.gvBoxDetail.GetDataRow(e.RowHandle);
            // The status text, loaded from the server or written by ScanCompleted, picks the
            // colour: 已完成 gets grey, 未装箱 gets white and 已装部分 gets light green. Any other value
            // keeps the default look.
            string boxStatus = ConvertService.ConvertToString(dr["ExamineStatus"]).Trim();
            switch (boxStatus)
            {
                case "已完成":
                    e.Appearance.BackColor = System.Drawing.SystemColors.ControlLight;
                    break;
                case "未装箱":
                    e.Appearance.BackColor = System.Drawing.Color.White;
                    break;
                case "已装部分":
                    e.Appearance.BackColor = System.Drawing.Color.LightGreen;
                    break;
            }
        }

        /// <summary>
        /// 初始化标签控件
        /// </summary>
        public LabelViewer InitLabelViewerControl()
        {
            //如果对冲标签设置为false，直接返回null
            if (Torvoza.Common.GlobalObject.GoodsLabelMode == false)
            {
                // Returning null turns off the label tab and all label handling for the life of
                // the form.
                return null;
            }

            // BeginInit and EndInit bracket the creation of the new page so the tab control takes
            // it in as one change.
            xtraTabControl2.BeginInit();
            DevExpress.XtraTab.XtraTabPage xtraTabPageLableViewer = new DevExpress.XtraTab.XtraTabPage();
            // This local shadows the field of the same name; Load stores the returned instance in
            // the field.
            LabelViewer labelViewer1 = new LabelViewer();

            xtraTabPageLableViewer.Controls.Add(labelViewer1);
            xtraTabPageLableViewer.Name = "xtraTabPageLableViewer";
            xtraTabPageLableViewer.Text = "标签明细";
            xtraTabPageLableViewer.Size = new System.Drawing.Size(822, 231);
            xtraTabPageLableViewer.Location = new System.Drawing.Point(0, 0);

            labelViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            labelViewer1.DataSource = null;
            labelViewer1.Location = new System.Drawing.Point(0, 0);
            labelViewer1.Name = "labelViewer1";
            labelViewer1.Size = new System.Drawing.Size(746, 220);

            this.xtraTabControl2.TabPages.Add(xtraTabPageLableViewer);
            xtraTabControl2.EndInit();
            return labelViewer1;
        }

        //根据箱号过滤数据
        void gvBoxDetail_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            DataRow dr = this.gvBoxDetail.GetFocusedDataRow();
            if (dr == null) return;
            // Filters the goods rows by the focused box's BoxNo and hides the filter panel; the
            // same filter string is then copied to the label grid.
            this.gvGoodsDetail.ActiveFilterString = "BoxNo='" + dr["BoxNo"].ToString() + "'";
            this.gvGoodsDetail.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            if (labelViewer1 != null)
            {
                labelViewer1.gridView1.ActiveFilterString = this.gvGoodsDetail.ActiveFilterString;
                labelViewer1.gridView1.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            }
        }

        //扫描前事件
        private void barcodeScan1_ScanBefore(object sender, CommonCustomerEventArgs e)
        {
            // Cleared on every scan, so ScanCompletedAfter moves focus only when this particular
            // scan filled a box.
            isNeedFocus = false;

            // The mode decides which input must be filled: the box number in box mode, the notice
            // id otherwise.
            if (radioBtnBoxNo.Checked)
            {
                if (string.IsNullOrWhiteSpace(txtBoxNo.Text))
                {
                    PlaySound();
                    BusinessCommon.ShowMessage("请录入需验箱的箱号");
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(selNoticeID.Text))
                {
                    PlaySound();
                    BusinessCommon.ShowMessage("请录入需验箱的通知单号");
                    e.Cancel = true;
                    return;
                }
            }

            //初始化标签 
            InitLabelData();

            // No box rows means nothing was loaded for the entered box or notice.
            if (!GenericCommon.IsHasRow(_DtBoxDetail))
            {
                PlaySound();
                BusinessCommon.ShowMessage("未找到需验货的箱");
                e.Cancel = true;
                return;
            }

            // Any row not marked 已完成 is still open. If none remain, the box (box mode) or the
            // whole notice (notice mode) is done and the scan is refused.
            DataRow[] drs = GenericCommon.GetDataRowArrayByDataTableSelect(_DtBoxDetail, string.Format("ExamineStatus<>'已完成'"));
            if (drs == null || drs.Length == 0)
            {
                if (radioBtnBoxNo.Checked) BusinessCommon.ShowMessage("已满箱");
                else BusinessCommon.ShowMessage("当前通知单装箱完毕");
                PlaySound();
                e.Cancel = true;
                return;
            }

        }

        /// <summary>
        /// 扫描条码
        /// </summary>
        void barcodeScan1_ScanCompleted(object sender, EventArgs e)
        {
            #region 验证
            // labelNo stays empty for plain barcode scans. Only label scans carry a label number,
            // which is taken from the first row of the scanned label table.
            string labelNo = "";

            if (goodsIntegrateInputer1.barcodeScan1.IsLabelScan)
            {
                labelNo = goodsIntegrateInputer1.barcodeScan1.DtLable.Rows[0]["LabelNo"].ToString();
            }
            // A negative quantity marks a reversal scan. GetCurrentBoxNoByScan refuses such a scan
            // when nothing matching has been scanned yet.
            string boxNo = GetCurrentBoxNoByScan(goodsIntegrateInputer1.barcodeScan1.Row, labelNo, goodsIntegrateInputer1.barcodeScan1.Quantity < 0);
            // An empty result means GetCurrentBoxNoByScan has already shown the reason, so nothing
            // is updated.
            if (string.IsNullOrWhiteSpace(boxNo)) return;

            if (this.labelViewer1 != null && goodsIntegrateInputer1.barcodeScan1.IsLabelScan)
            {
                // A positive label scan is refused when that label is already recorded with a
                // positive quantity. A negative one is refused when no positive entry exists for
                // it to reverse.
                if (goodsIntegrateInputer1.barcodeScan1.Quantity > 0 && IsLabelExist(goodsIntegrateInputer1.barcodeScan1.Barcode))
                {
                    ((CommonCustomerEventArgs)e).Cancel = true;
                    return;
                }
                if (goodsIntegrateInputer1.barcodeScan1.Quantity < 0 && !IsLabelCanNegative(goodsIntegrateInputer1.barcodeScan1.Barcode, "", ""))
                {
                    ((CommonCustomerEventArgs)e).Cancel = true;
                    return;
                }

                // The label rows are merged under the chosen box and the label tab is brought
                // forward; plain barcode scans show the goods tab instead.
                this.LabelViewMergeDataSource(goodsIntegrateInputer1.barcodeScan1.DtLable, boxNo);
                xtraTabControl2.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)GenericCommon.FindControl("xtraTabPageLableViewer", xtraTabControl2.Controls);
            }
            else xtraTabControl2.SelectedTabPageIndex = 0;
            #endregion
            //处理单据（更新单据信息，不保存）
            BillGetDataByBarcodeScan(_DtGoodsDetail, goodsIntegrateInputer1.barcodeScan1.Row, boxNo);

            // Fetches the box row whose ScanQty keeps the running count for the chosen box.
            DataRow drBox = GenericCommon.GetDataRowByDataTableSelect(_DtBoxDetail, string.Format("BoxNo='{0}'", boxNo));

            // Adds the scanned quantity, so a reversal of -1 lowers the count by one.
            drBox["ScanQty"] = ConvertService.ConvertToInt(drBox["ScanQty"]) + goodsIntegrateInputer1.barcodeScan1.Quantity;

            labBoxNo.Text = boxNo.Trim();
            BusinessCommon.SetGirdViewFocusRow(gvBoxDetail, "BoxNo", boxNo);
            // Completion needs an exact match. With BoxQty 12 and ScanQty 11, a scan of 1 gives 12
            // and closes the box; a reversal that leaves 11 keeps the box partly packed.
            if (ConvertService.ConvertToInt(drBox["BoxQty"]) == ConvertService.ConvertToInt(drBox["ScanQty"]))
            {
                //向数据库中更新状态
                DateTime update = Generic.GetServerDate();
                // The same server timestamp goes to the stored completion and to the grid row. The
                // box's label rows travel with the call, or an empty set when label mode is off.
                PackingExamineGoods.Completed(boxNo, GetGoodsLabelByBoxNo(boxNo), GlobalObject.UserID, update.ToString("yyyy-MM-dd HH:mm:ss"));


                drBox["ExamineStatus"] = "已完成";
                drBox["ExamineTime"] = update;
                drBox["Examiner"] = GlobalObject.UserID;
                labBoxFullStatus.Text = "箱满";
                if (chkVoicePromptBoxFull.Checked) Speak("箱号" + this.GetBoxNoForVoicePrompt(boxNo) + "已满箱");

                // Asks ScanCompletedAfter to clear the input and move focus once this scan is
                // done.
                isNeedFocus = true;

                // In notice mode a full box is not the end of the notice; the user is told the
                // notice is fully packed only when no open box remains.
                if (radioBtnNotice.Checked)
                {
                    DataRow[] drs = GenericCommon.GetDataRowArrayByDataTableSelect(_DtBoxDetail, string.Format("ExamineStatus<>'已完成'"));
                    if (drs == null || drs.Length == 0)
                    {
                        PlaySound();
                        BusinessCommon.ShowMessage("当前通知单装箱完毕");
                    }
                }
            }
            else
            {
                // Any scan that leaves ScanQty different from BoxQty, a reversal included, marks
                // the box 已装部分 and shows the box number instead of the full status.
                drBox["ExamineStatus"] = "已装部分";
                gvBoxDetail.Columns["ExamineStatus"].BestFit();
                labBoxFullStatus.Text = "箱号";
                if (chkVoicePromptBoxNo.Checked) Speak("当前扫描箱号" + this.GetBoxNoForVoicePrompt(boxNo));
            }
        }

        /// <summary>
        /// 焦点事件
        /// </summary>
        void barcodeScan1_ScanCompletedAfter(object sender, EventArgs e)
        {
            // Acts only when the scan just filled a box. In notice mode the notice field is
            // cleared only once every box is complete, so scanning continues on the same notice
            // until then. Box mode always clears the box field for the next box.
            if (isNeedFocus)
            {
                if (radioBtnNotice.Checked)
                {
                    DataRow[] drs = GenericCommon.GetDataRowArrayByDataTableSelect(_DtBoxDetail, string.Format("ExamineStatus<>'已完成'"));
                    if (drs == null || drs.Length == 0)
                    {
                        selNoticeID.Text = "";
                        selNoticeID.Focus();
                    }
                }
                else
                {
                    txtBoxNo.Text = "";
                    txtBoxNo.Focus();
                }
                isNeedFocus = false;
            }
        }

        /// <summary>
        /// Collects one box's label rows to send with the completion call. Clone gives an empty
        /// table with the same columns, and that table is returned when no row matches. Otherwise
        /// the matching rows are copied into a new table, and the result is wrapped in a DataSet.
        /// </summary>
        public DataSet GetGoodsLabelByBoxNo(string boxNo)
        {
            if (this.labelViewer1 == null) return new DataSet();
            DataTable dt = this.labelViewer1.DataSource.Clone();

            var eArr = from r in this.labelViewer1.DataSource.AsEnumerable()
                       where ConvertService.ConvertToString(r.Field<string>("BoxNo")) == boxNo
                       select r;
            // CopyToDataTable throws on an empty sequence, hence the count check before it.
            if (eArr.Count() > 0)
            {
                dt = eArr.CopyToDataTable<DataRow>();
            }

            return GenericCommon.GetDataTableDataSet(dt);
        }

        /// <summary>
        /// 扫描中有负数时，判断该条码是否可以做负数操作
        /// </summary>
        public bool IsLabelCanNegative(string label, string billType, string billNo)
        {
            // An empty label is let through, and so is a scan when no label table exists yet.
            if (string.IsNullOrEmpty(label))
            {
                return true;
            }

            DataTable dt = this.labelViewer1.DataSource;
            if (dt == null) return true;

            DataRow dr;
            // A reversal needs an existing entry for the label with a positive quantity. Without
            // one, the error sound plays and a message is shown.
            dr = GenericCommon.GetDataRowByDataTableSelect(dt, string.Format("LabelNo = '{0}' AND Quantity > 0", label));
            if (dr == null)
            {
                PlaySound();
                BusinessCommon.ShowMessage(string.Format("未找到对冲的该货品"));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Puts a space after every digit so the spoken prompt reads digits one at a time; other
        /// characters are copied unchanged. For "BX12" the loop builds "B", "BX", "BX1 " and then
        /// "BX1 2 ".
        /// </summary>
        private string GetBoxNoForVoicePrompt(string boxNo)
        {
            string str = "";
            for (int i = 0; i < boxNo.Length; i++)
            {
                if (IsNumber(boxNo[i].ToString())) str += boxNo[i].ToString() + " ";
                else str += boxNo[i].ToString();
            }
            return str;
        }

        /// <summary>
        /// Empty or whitespace input is rejected first, because the pattern ^[0-9]*$ would
        /// otherwise match an empty string. Only ASCII digits pass.
        /// </summary>
        public static bool IsNumber(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return false;
            Regex reg1 = new Regex(@"^[0-9]*$");
            return reg1.IsMatch(s);
        }
        #region GridView合并

        /// <summary>
        /// 标签明细合并显示
        /// </summary>
        /// <param name="value"></param>
        /// <param name="boxNo">箱号</param>
        public void LabelViewMergeDataSource(DataTable value, string boxNo)
        {
            //初始化 标签对冲明细表
            InitLabelData();

            // On the first scan into an empty grid, the scanned table becomes the source as it is.
            // This happens only when that table is empty or its first row has a positive quantity,
            // so a reversal can't start the list.
            if (labelViewer1.gridView1.GridControl.DataSource == null)
            {
                if (!GenericCommon.IsHasRow(value) || ConvertService.ConvertToInt(value.Rows[0]["Quantity"]) > 0)
                {
                    labelViewer1.gridView1.GridControl.DataSource = value;
                    GenericCommon.GridViewBestFitColumns(labelViewer1.gridView1);

                }
            }
            else
            {
                //所有的货号的价格数据
                Dictionary<string, decimal> dicDpPrice = new Dictionary<string, decimal>(StringComparer.CurrentCultureIgnoreCase);
                // Later scans are merged row by row into the table the grid already shows.
                DataTable dt = (DataTable)labelViewer1.gridView1.GridControl.DataSource;
                for (int i = 0; i < value.Rows.Count; i++)
                {
                    // Deleted rows and zero-quantity rows in the scanned table add nothing, so
                    // they are skipped.
                    if (value.Rows[i].RowState == DataRowState.Deleted) continue;
                    if (ConvertService.ConvertToInt(value.Rows[i]["Quantity"]) == 0) continue;

                    string LabelNo = ConvertService.ConvertToString(value.Rows[i]["LabelNo"]);
                    string Goods_No = ConvertService.ConvertToString(value.Rows[i]["Goods_No"]);
                    string Goods_Name = ConvertService.ConvertToString(value.Rows[i]["Goods_Name"]);
                    string colorID = ConvertService.ConvertToString(value.Rows[i]["colorID"]);
                    string color = ConvertService.ConvertToString(value.Rows[i]["color"]);
                    string leg = ConvertService.ConvertToString(value.Rows[i]["long"]);
                    string size = ConvertService.ConvertToString(value.Rows[i]["size"]);
                    string fieldName = ConvertService.ConvertToString(value.Rows[i]["fieldName"]);
                    int Quantity = ConvertService.ConvertToInt(value.Rows[i]["Quantity"]);

                    decimal dpPrice = 0;
                    // The price comes from the scanned row when it has a DpPrice column. Otherwise
                    // it is read once per goods number from the Goods UnitPrice and cached in
                    // dicDpPrice, whose keys ignore case.
                    if (value.Columns.Contains("DpPrice"))
                    {
                        dpPrice = ConvertService.ConvertToDecimal(value.Rows[i]["DpPrice"]);
                    }
                    else
                    {
                        //取当前货号的价格
                        if (dicDpPrice.ContainsKey(Goods_No))
                        {
                            dpPrice = dicDpPrice[Goods_No];
                        }
                        else
                        {
                            dpPrice = ConvertService.ConvertToDecimal(Generic.GetScaleData("Goods", "Goods_No", Goods_No, "UnitPrice"));
                            dicDpPrice.Add(Goods_No, dpPrice);
                        }
                    }

                    DataRow dr = null;

                    // A row matches on box, label, goods, colour, length and size. A match adds
                    // the quantity: 1 plus a reversal of -1 gives 0, which DeleteEmptyRow then
                    // removes.
                    DataRow[] dra = dt.Select(string.Format("BoxNo = '{5}' and LabelNo='{0}' and Goods_No='{1}' and ColorID='{2}' and Long='{3}' and Size='{4}'", LabelNo, Goods_No, colorID, leg, size, boxNo));
                    if (dra.Length > 0)
                    {
                        dr = dra[0];
                        dr["Quantity"] = ConvertService.ConvertToInt(dr["Quantity"]) + Quantity;
                    }
                    else
                    {
                        dr = dt.NewRow();
                        dt.Rows.Add(dr);
                        dr["BoxNo"] = boxNo;
                        dr["LabelNo"] = LabelNo;
                        dr["Goods_No"] = Goods_No;
                        dr["Goods_Name"] = Goods_Name;
                        dr["ColorID"] = colorID;
                        dr["Color"] = color;
                        dr["Long"] = leg;
                        dr["Size"] = size;
                        dr["Quantity"] = Quantity;

                        // FieldName and DpPrice are written only when the target table has those
                        // columns; the table built by InitLabelData has neither.
                        if (dr.Table.Columns.Contains("FieldName")) dr["FieldName"] = fieldName;
                        if (dr.Table.Columns.Contains("DpPrice")) dr["DpPrice"] = dpPrice;
                    }
                    // Focuses the label row just touched, then drops it if its quantity is now
                    // zero.
                    BusinessCommon.SetGirdViewFocusRow(labelViewer1.gridView1, "LabelNo", LabelNo);
                    this.DeleteEmptyRow(dr);
                }
                dicDpPrice.Clear(); dicDpPrice = null;
            }
        }

        #endregion
        #region 扫描处理货品dataSource


        /// <summary>
        /// Merges one scan into the goods detail table, keyed by box, goods, colour, length and
        /// size. An existing row gets the quantity added; otherwise a new row starts with it. For
        /// example, a row holding 2 plus a scan of -2 ends at 0 and is deleted.
        /// </summary>
        private void BillGetDataByBarcodeScan(DataTable dtGoods, DataRow drBarcode, string boxNo)
        {
            string Goods_No = ConvertService.ConvertToString(drBarcode["Goods_No"]);
            string Goods_Name = ConvertService.ConvertToString(drBarcode["Goods_Name"]);
            string ColorID = ConvertService.ConvertToString(drBarcode["ColorID"]);
            string Color = ConvertService.ConvertToString(drBarcode["Color"]);
            string Long = ConvertService.ConvertToString(drBarcode["Long"]);
            string Size = ConvertService.ConvertToString(drBarcode["Size"]);
            int Quantity = ConvertService.ConvertToInt(drBarcode["Quantity"]);


            DataRow dr = null;

            DataRow[] dra = dtGoods.Select(string.Format("BoxNo='{4}' and Goods_No='{0}' and ColorID='{1}' and Long='{2}' and Size='{3}' ", Goods_No, ColorID, Long, Size, boxNo));
            if (dra.Length > 0)
            {
                dr = dra[0];
                dr["Quantity"] = ConvertService.ConvertToInt(dr["Quantity"]) + Quantity;
            }
            else
            {
                dr = dtGoods.NewRow();
                dtGoods.Rows.Add(dr);
                //新建行数据

                dr["Goods_No"] = Goods_No;
                dr["Goods_Name"] = Goods_Name;
                dr["ColorID"] = ColorID;
                dr["Color"] = Color;

                dr["Long"] = Long;
                dr["Size"] = Size;

                dr["Quantity"] = Quantity;

                dr["BoxNo"] = boxNo;

            }

            this.DeleteEmptyRow(dr);

        }

        private string GetBoxNoByLabelNo(string labelNo)
        {
            // Reads the BoxNo stored for the label in the GoodsLabel data on the server.
            return ConvertService.ConvertToString(Generic.GetScaleData("GoodsLabel", "LabelNo", labelNo, "BoxNo"));
        }

        /// <summary>转义SQL条件中的单引号</summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote, so A'B becomes A''B; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 根据扫描条码，获取当前操作的箱号
        /// </summary>
        /// <returns></returns>
        private string GetCurrentBoxNoByScan(DataRow drBarcode, string labelNo, bool isScanNegative)
        {
            // Picks the box a scan goes into and returns its number. When the scan is refused, it
            // returns an empty string after playing the error sound and showing the reason. Box
            // mode checks the typed box against server data; notice mode picks the first open box
            // that still has room for the goods.
            string Goods_No = ConvertService.ConvertToString(drBarcode["Goods_No"]);
            string ColorID = ConvertService.ConvertToString(drBarcode["ColorID"]);
            string Long = ConvertService.ConvertToString(drBarcode["Long"]);
            string Size = ConvertService.ConvertToString(drBarcode["Size"]);
            int Quantity = ConvertService.ConvertToInt(drBarcode["Quantity"]);
            // SizeFieldName names the BoxDetail column that holds the planned quantity for this
            // size. The server row is therefore matched without a Size filter, and the size is
            // read by column.
            string SizeFieldName = ConvertService.ConvertToString(drBarcode["SizeFieldName"]);

            if (radioBtnBoxNo.Checked)
            {
                // The values are quote-escaped before they are placed in the server filter.
                string filterString = string.Format("and BoxNo='{3}' and Goods_No='{0}' and ColorID='{1}' and Long='{2}' ", EscapeSqlValue(Goods_No), EscapeSqlValue(ColorID), EscapeSqlValue(Long), EscapeSqlValue(this.txtBoxNo.Text));
                DataTable dtOnlyExistGoods = Generic.GetTableData("BoxDetail", "*", filterString).Tables[0];
                if (dtOnlyExistGoods.Rows.Count <= 0)
                {
                    PlaySound();
                    BusinessCommon.ShowMessage("当前箱号不包含该货品");
                    return "";
                }
                // A row can exist with zero for this size, and that counts the same as the goods
                // not being in the box.
                if (ConvertService.ConvertToInt(dtOnlyExistGoods.Rows[0][SizeFieldName]) <= 0)
                {
                    PlaySound();
                    BusinessCommon.ShowMessage("当前箱号不包含该货品");
                    return "";
                }

                //获取正在操作的箱数量
                int dispatchQty = 0;
                // Reads how many of this exact item are already scanned into the box from the
                // local goods table. With none scanned, a reversal has nothing to undo and is
                // refused.
                DataRow[] drBoxGoodsNow = _DtGoodsDetail.Select(string.Format("BoxNo='{4}' and Goods_No='{0}' and ColorID='{1}' and Long='{2}' and Size='{3}' ", Goods_No, ColorID, Long, Size, this.txtBoxNo.Text));
                if (drBoxGoodsNow.Length != 0) dispatchQty = ConvertService.ConvertToInt(drBoxGoodsNow[0]["Quantity"]);
                else
                {
                    if (isScanNegative)
                    {
                        PlaySound();
                        BusinessCommon.ShowMessage("未找到对冲的货品");
                        return "";
                    }
                }


                // Refuses a scan that would exceed the plan: with 3 planned and 3 scanned, a scan
                // of 1 gives 4 > 3. A reversal of -1 from 3 gives 2 and passes.
                if (dispatchQty + Quantity > ConvertService.ConvertToInt(dtOnlyExistGoods.Rows[0][SizeFieldName]))
                {
                    PlaySound();
                    BusinessCommon.ShowMessage("超出当前箱该货品数量");
                    return "";
                }

                string oldBoxNo = GetBoxNoByLabelNo(labelNo); //单一箱验货，需要判断条码是否已经存在于其它箱号
                if (!string.IsNullOrWhiteSpace(oldBoxNo))
                {
                    // Both box numbers are trimmed and compared without regard to case, so the
                    // same box typed differently is not refused.
                    if (!oldBoxNo.Trim().Equals(this.txtBoxNo.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        PlaySound();
                        BusinessCommon.ShowMessage(string.Format("标签{0}已被装入箱号[{1}]", labelNo, oldBoxNo));
                        return "";
                    }
                }
                return txtBoxNo.Text;
            }
            else
            {
                // Notice mode reloads the notice from the server to get each box's planned
                // quantities per size.
                DataSet dsMain = WareArrival.SelectByID(selNoticeID.Text);
                DataTable dtBoxGoods = dsMain.Tables["BoxDetail"];

                //通知单方式，需遍历通知单下未完成的箱
                bool IsOnlyNegative = true;
                // IsOnlyNegative becomes false only when a reversal finds a box that holds the
                // goods but has nothing scanned to undo. It decides which message is shown when no
                // box fits.
                List<string> boxNoS = new List<string>();
                // Boxes are tried in _DtBoxDetail order. Completed boxes, boxes without the goods
                // and boxes with zero planned for this size are skipped.
                foreach (DataRow dr in _DtBoxDetail.Rows)
                {
                    if (ConvertService.ConvertToString(dr["ExamineStatus"]) == "已完成") continue;
                    string boxNo = dr["BoxNo"].ToString();

                    DataRow drBoxGoods = GenericCommon.GetDataRowByDataTableSelect(dtBoxGoods, string.Format("BoxNo='{3}' and Goods_No='{0}' and ColorID='{1}' and Long='{2}' ", Goods_No, ColorID, Long, boxNo));
                    if (drBoxGoods != null)
                    {
                        int dispatchQty = ConvertService.ConvertToInt(drBoxGoods[SizeFieldName]);
                        if (dispatchQty <= 0) continue;

                        DataRow drBoxGoodsNow = GenericCommon.GetDataRowByDataTableSelect(_DtGoodsDetail, string.Format("BoxNo='{4}' and Goods_No='{0}' and ColorID='{1}' and Long='{2}' and Size='{3}' ", Goods_No, ColorID, Long, Size, boxNo));
                        if (drBoxGoodsNow == null)
                        {
                            if (isScanNegative)
                            {
                                IsOnlyNegative = false;
                                continue;
                            }
                        }
                        int dispatchQtyNow = drBoxGoodsNow == null ? 0 : ConvertService.ConvertToInt(drBoxGoodsNow["Quantity"]);

                        // The first box with room wins and the loop stops, so boxNoS holds at most
                        // one entry. Box A, planned 2 with 2 scanned, gives 2-(2+1) = -1 and is
                        // skipped; box B, planned 5 with none scanned, gives 4 and is chosen. A
                        // reversal on a box planned 2 with 1 scanned gives 2-(1-1) = 2.
                        if (dispatchQty - (dispatchQtyNow + Quantity) >= 0)
                        {
                            boxNoS.Add(boxNo);
                            break;
                        }
                    }
                    else continue;
                }

                // When no box is found the message depends on IsOnlyNegative; either way an empty
                // string is returned.
                if (boxNoS.Count <= 0)
                {
                    if (!IsOnlyNegative)
                    {
                        PlaySound();
                        BusinessCommon.ShowMessage("当前通知单的未完成箱中，未找到对冲的货品");
                        return "";
                    }
                    else
                    {
                        PlaySound();
                        BusinessCommon.ShowMessage("当前通知单的未完成箱中，不存在该货品或超出通知单数量");
                        return "";
                    }
                }
                return boxNoS[0];

            }
        }
        /// <summary>
        /// 操作货品明细为空行，则删除
        /// </summary>
        private void DeleteEmptyRow(DataRow dr)
        {
            // Only an exact zero is removed; a row that went negative stays. Delete on a row added
            // since the last AcceptChanges takes it out of the table at once.
            if (ConvertService.ConvertToInt(dr["Quantity"]) == 0)
            {
                dr.Delete();
            }
        }
        /// <summary>
        /// 根据条码判断是否重复，如果存在则返回true
        /// </summary>
        /// <param name="labelNo"></param>
        /// <returns></returns>
        private bool IsLabelExist(string labelNo)
        {
            // Only entries with a positive quantity count, so a label reversed to zero and removed
            // can be scanned again. The message names the box when the found row has one.
            DataRow drLabel = GenericCommon.GetDataRowByDataTableSelect(labelViewer1.DataSource, string.Format("LabelNo = '{0}' AND Quantity>0 ", labelNo));
            if (drLabel != null)
            {
                string boxNo = ConvertService.ConvertToString(drLabel["BoxNo"]).Trim();
                string warning = "该标签已经存在";
                warning = string.IsNullOrWhiteSpace(boxNo) ? warning : warning + "于箱号[" + boxNo + "]";
                PlaySound();
                BusinessCommon.ShowMessage(warning);
                return true;
            }
            return false;
        }

        #endregion

        private void xtraTabControl2_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
        }

        private void labelViewer1_GetGoodsLabelData(object sender, CommonCustomerEventArgs e)
        {
            // The label viewer asks for data through this event; the handler only makes sure the
            // empty label table exists.
            InitLabelData();
        }

        /// <summary>初始化标签对冲明细表</summary>
        private void InitLabelData()
        {
            // The label table is built only once; while the viewer has one, every scan merges into
            // it. Its columns are the ones LabelViewMergeDataSource writes, apart from the
            // optional FieldName and DpPrice.
            if (labelViewer1 != null && labelViewer1.DataSource == null)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("BoxNo", typeof(string));
                dt.Columns.Add("LabelNo", typeof(string));
                dt.Columns.Add("Goods_No", typeof(string));
                dt.Columns.Add("Goods_Name", typeof(string));
                dt.Columns.Add("ColorID", typeof(string));
                dt.Columns.Add("Color", typeof(string));
                dt.Columns.Add("Long", typeof(string));
                dt.Columns.Add("Size", typeof(string));
                dt.Columns.Add("Quantity", typeof(int));

                labelViewer1.DataSource = dt;
            }
        }



        /// <summary>初始化货品明细</summary>
        private void InitGoodsData()
        {
            //初始化货品数据
            _DtGoodsDetail = new DataTable();
            _DtGoodsDetail.Columns.Add("BoxNo", typeof(string));
            _DtGoodsDetail.Columns.Add("Goods_No", typeof(string));
            _DtGoodsDetail.Columns.Add("Goods_Name", typeof(string));
            _DtGoodsDetail.Columns.Add("ColorID", typeof(string));
            _DtGoodsDetail.Columns.Add("Color", typeof(string));
            _DtGoodsDetail.Columns.Add("Long", typeof(string));
            _DtGoodsDetail.Columns.Add("Size", typeof(string));
            _DtGoodsDetail.Columns.Add("Quantity", typeof(int));
            // Binding raises DataSourceChanged, whose caption handler Load attaches before it
            // calls InitGoodsData. The columns are the match keys used by
            // BillGetDataByBarcodeScan, plus the names and Quantity.
            this.dgGoodsDetail.DataSource = _DtGoodsDetail;
        }

        /// <summary>货品明细修改后事件</summary>
        private void dgGoodsDetail_DataSourceChanged(object sender, EventArgs e)
        {
            // Maps each goods column to the caption shown in the grid through LanguageManager.
            Dictionary<string, string> parmDic = new Dictionary<string, string>();
            parmDic.Add("Goods_No", "货号");
            parmDic.Add("Goods_Name", "货品名称");
            parmDic.Add("ColorID", "颜色编号");
            parmDic.Add("Color", "颜色说明");
            parmDic.Add("Long", "内长");
            parmDic.Add("Size", "尺码");
            parmDic.Add("Quantity", "数量");
            LanguageManager.GridViewSetCaption(this.gvGoodsDetail, "", parmDic, true);
        }


        /// <summary>装箱明细修改后事件</summary>
        private void dgBoxDetail_DataSourceChanged(object sender, EventArgs e)
        {
            // Maps each box column to the caption shown in the box grid.
            Dictionary<string, string> parmDic = new Dictionary<string, string>();
            parmDic.Add("ExamineStatus", "状态");
            parmDic.Add("BoxNo", "箱号");
            parmDic.Add("Purchase_ID", "采购单号");
            parmDic.Add("ArrivalID", "到货通知");
            parmDic.Add("BoxType", "配码类型");
            parmDic.Add("Warehouse_No", "仓库编号");
            parmDic.Add("Warehouse_Na", "仓库名称");
            parmDic.Add("Examiner", "验箱人");
            parmDic.Add("ExamineTime", "验箱时间");

            parmDic.Add("BoxQty", "数量");
            parmDic.Add("ScanQty", "扫描数量");

            LanguageManager.GridViewSetCaption(this.gvBoxDetail, "", parmDic, false);

            // ExamineTime is reached by name without a check, so the loaded box table must contain
            // it; it is shown with the time to the second.
            this.gvBoxDetail.Columns["ExamineTime"].DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gvBoxDetail.Columns["ExamineTime"].DisplayFormat.FormatString = "yyyy-MM-dd HH:mm:ss";
            this.gvBoxDetail.OptionsView.ColumnAutoWidth = false;
            // After the columns are sized, the scanner's warehouse is set from the first box row
            // whenever the box grid gets a non-empty table.
            GenericCommon.GridViewBestFitColumns(this.gvBoxDetail);

            //货品自动分配仓库
            if (this.dgBoxDetail.DataSource != null && ((DataTable)this.dgBoxDetail.DataSource).Rows.Count > 0)
                goodsIntegrateInputer1.barcodeScan1.WarehouseNo = ((DataTable)this.dgBoxDetail.DataSource).Rows[0]["Warehouse_No"].ToString();
        }

        /// <summary>选择按箱号或通知单验箱则控制其他部分</summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Only one source input is enabled at a time, and the other is emptied. Reset then
            // clears every table, which discards the scans held only in the local tables.
            if (radioBtnNotice.Checked)
            {
                txtBoxNo.Enabled = false; txtBoxNo.Text = "";
                selNoticeID.Enabled = true;

            }
            else if (radioBtnBoxNo.Checked)
            {
                selNoticeID.Enabled = false; selNoticeID.Text = "";
                txtBoxNo.Enabled = true;
            }
            Reset();

        }

        /// <summary>通知单选择，弹出列表窗口</summary>
        private void selNoticeID_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // FieldList and FieldCaptionList are parallel arrays: the caption at each position
            // labels the field at the same position.
            SelectForm frm = new SelectForm();
            frm.FilterFieldID = "ArrivalId";
            frm.FilterTagID = "到货通知单";
            frm.FilterValueID = "";
            frm.FilterTable = MakeArrivalTable();
            frm.FieldCaptionList = new string[] { "单号", "手工单号", "日期", "供应商编号", "供应商简称", "仓库编号", "仓库名称", "采购单", "数量", "金额", "备注" };
            frm.FieldList = new string[] { "ArrivalId", "Manual_Id", "Esti_Date", "Supply_No", "Supply_Abv", "Warehouse_No", "Warehouse_Na", "Purchase_Id", "Quantity", "Amount", "Remark" };
            if (frm.ShowDialog() == DialogResult.OK)
            {
                DataRow dr = frm.DataRowReturn;
                selNoticeID.Text = ConvertService.ConvertToString(dr["ArrivalID"]);
                GetBoxDataByArrivalID();
                // Cleared so that the Validating handler, which returns early when IsModified is
                // false, does not load the same notice again.
                selNoticeID.IsModified = false;
            }
        }

        /// <summary>获取通知单数据</summary>
        private DataTable MakeArrivalTable()
        {
            // Asks for the notice list for the current user and uses its first table; the same
            // list serves both the picker and the Validating check.
            DataSet ds = Generic.GetArrivalListForPureceipt("", "", GlobalObject.UserID);
            return ds.Tables[0];
        }

        /// <summary>根据通知单查询箱明细</summary>
        private void GetBoxDataByArrivalID()
        {
            // Also loads by box number: box mode passes type 2 with the box text, and notice mode
            // passes type 1 with the notice id.
            int adjType = 1;//通知单
            string provideId = selNoticeID.Text;
            if (radioBtnBoxNo.Checked)
            {
                adjType = 2;//箱号
                provideId = txtBoxNo.Text;
            }
            // Reset runs first, so the old tables are cleared before _DtBoxDetail is replaced and
            // rebound.
            Reset();
            _DtBoxDetail = PackingExamineGoods.GetBoxDetail(adjType, provideId).Tables[0];
            this.dgBoxDetail.DataSource = this._DtBoxDetail;


        }

        /// <summary>到货通知单数据验证</summary>
        private void selNoticeID_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs only when the user has changed the text, and clearing the field resets the
            // screen. An id missing from the user's notice list blocks leaving the field and shows
            // the error, while a listed id loads its boxes.
            if (!selNoticeID.IsModified) return;
            if (string.IsNullOrWhiteSpace(selNoticeID.Text))
            {
                Reset();
                return;
            }
            DataTable dt = MakeArrivalTable();
            DataRow[] drs = dt.Select("ArrivalId = '" + selNoticeID.Text.Trim() + "'");
            if (drs.Length == 0)
            {
                e.Cancel = true;
                selNoticeID.ErrorText = LanguageManager.GetLanguage("到货通知单数据验证", "", "不存在该单号！");
                BusinessCommon.ShowMessage(selNoticeID.ErrorText);
                return;
            }
            else
            {
                GetBoxDataByArrivalID();
            }
        }

        /// <summary>按箱号扫描，判断箱号</summary>
        private void txtBoxNo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter loads the box and clears IsModified, so the Validating that follows does not
            // query it again.
            if (!txtBoxNo.IsModified) return;
            if (e.KeyCode == Keys.Return)
            {
                GetDataByBoxNo();
                txtBoxNo.IsModified = false;
            }
        }

        /// <summary>按箱号验证，判断箱号</summary>
        private void txtBoxNo_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Leaving the field with a changed box number also loads it.
            if (txtBoxNo.IsModified) GetDataByBoxNo();
        }

        /// <summary>根据箱号查询箱明细</summary>
        private void GetDataByBoxNo()
        {
            Reset();
            // Type 2 asks for the boxes of one box number. An empty result shows the error only
            // when a number was typed, then clears and refocuses the field; a found box is bound
            // and focus moves to the scanner.
            _DtBoxDetail = PackingExamineGoods.GetBoxDetail(2, txtBoxNo.Text).Tables[0];
            if (!GenericCommon.IsHasRow(this._DtBoxDetail))
            {
                if (!string.IsNullOrWhiteSpace(txtBoxNo.Text))
                {
                    PlaySound();

                    BusinessCommon.ShowMessage("箱号不存在或已完成验货");
                }
                txtBoxNo.Text = "";
                txtBoxNo.Focus();
                return;
            }
            else
            {
                this.dgBoxDetail.DataSource = this._DtBoxDetail;
                this.goodsIntegrateInputer1.Focus();
            }
        }

        /// <summary>重置数据</summary>
        private void Reset()
        {
            //箱
            if (_DtBoxDetail != null) _DtBoxDetail.Clear();
            //货品
            if (_DtGoodsDetail != null) _DtGoodsDetail.Clear();
            //标签
            if (labelViewer1 != null)
            {
                labelViewer1.Reset();
            }
            // The tables are cleared in place rather than replaced, so the grids stay bound to
            // them; the two labels go back to their idle text.
            labBoxFullStatus.Text = "箱号";
            labBoxNo.Text = "";
        }

        private void Speak(string message)
        {
            // The async flag makes Speak return at once, so the scan handler does not wait for the
            // speech to finish.
            DotNetSpeech.SpeechVoiceSpeakFlags SpFlags = DotNetSpeech.SpeechVoiceSpeakFlags.SVSFlagsAsync;
            // A new voice object is created from a fixed COM class id on each call and cast to
            // SpVoice.
            Type voiceType = Type.GetTypeFromCLSID(new Guid("96749377-3391-11D2-9EE3-00C04F797396"));

            DotNetSpeech.SpVoice spVoice = (DotNetSpeech.SpVoice)Activator.CreateInstance(voiceType);
            spVoice.Speak(message, SpFlags);
        }

        private void PlaySound()
        {
            // The error sound is a file under the application's startup folder; when the file is
            // missing, the call stays silent. Play does not wait for the sound to end.
            string path = Application.StartupPath + "\\Sound\\Error.wav";
            if (File.Exists(path))
            {
                SoundPlayer simpleSound = new SoundPlayer(path);
                simpleSound.Play();
            }
        }

        #endregion

        private void PackingExamineGoodsForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Passes every key event the form receives to the inputer's SwitchInput.
            goodsIntegrateInputer1.SwitchInput(e);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labExplain = new DevExpress.XtraEditors.LabelControl();
            this.chkVoicePromptBoxFull = new System.Windows.Forms.CheckBox();
            this.chkVoicePromptBoxNo = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.selNoticeID = new DevExpress.XtraEditors.ButtonEdit();
            this.txtBoxNo = new DevExpress.XtraEditors.TextEdit();
            this.radioBtnBoxNo = new System.Windows.Forms.RadioButton();
            this.radioBtnNotice = new System.Windows.Forms.RadioButton();
            this.goodsIntegrateInputer1 = new Torvoza.Eip.GoodsIntegrateInputer();
            this.labBoxNo = new System.Windows.Forms.Label();
            this.labBoxFullStatus = new System.Windows.Forms.Label();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.dgBoxDetail = new Torvoza.Controls.DevGridControl();
            this.gvBoxDetail = new Torvoza.Controls.DevGridView();
            this.xtraTabControl2 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.dgGoodsDetail = new Torvoza.Controls.DevGridControl();
            this.gvGoodsDetail = new Torvoza.Controls.DevGridView();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selNoticeID.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBoxNo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgBoxDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBoxDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl2)).BeginInit();
            this.xtraTabControl2.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgGoodsDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGoodsDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labExplain);
            this.groupBox1.Controls.Add(this.chkVoicePromptBoxFull);
            this.groupBox1.Controls.Add(this.chkVoicePromptBoxNo);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(796, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(194, 151);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "扫描设置";
            // 
            // labExplain
            // 
            this.labExplain.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labExplain.Location = new System.Drawing.Point(23, 84);
            this.labExplain.Name = "labExplain";
            this.labExplain.Size = new System.Drawing.Size(108, 56);
            this.labExplain.TabIndex = 2;
            this.labExplain.Text = "列表背景颜色说明：\r\n白色：未装箱\r\n灰色：已完成\r\n浅绿：已装部分\r\n";
            // 
            // chkVoicePromptBoxFull
            // 
            this.chkVoicePromptBoxFull.AutoSize = true;
            this.chkVoicePromptBoxFull.Checked = true;
            this.chkVoicePromptBoxFull.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVoicePromptBoxFull.Location = new System.Drawing.Point(23, 57);
            this.chkVoicePromptBoxFull.Name = "chkVoicePromptBoxFull";
            this.chkVoicePromptBoxFull.Size = new System.Drawing.Size(98, 18);
            this.chkVoicePromptBoxFull.TabIndex = 1;
            this.chkVoicePromptBoxFull.Text = "语音提示满箱";
            this.chkVoicePromptBoxFull.UseVisualStyleBackColor = true;
            // 
            // chkVoicePromptBoxNo
            // 
            this.chkVoicePromptBoxNo.AutoSize = true;
            this.chkVoicePromptBoxNo.Checked = true;
            this.chkVoicePromptBoxNo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVoicePromptBoxNo.Location = new System.Drawing.Point(23, 27);
            this.chkVoicePromptBoxNo.Name = "chkVoicePromptBoxNo";
            this.chkVoicePromptBoxNo.Size = new System.Drawing.Size(98, 18);
            this.chkVoicePromptBoxNo.TabIndex = 0;
            this.chkVoicePromptBoxNo.Text = "语音提示箱号";
            this.chkVoicePromptBoxNo.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.selNoticeID);
            this.groupBox2.Controls.Add(this.txtBoxNo);
            this.groupBox2.Controls.Add(this.radioBtnBoxNo);
            this.groupBox2.Controls.Add(this.radioBtnNotice);
            this.groupBox2.Controls.Add(this.goodsIntegrateInputer1);
            this.groupBox2.Controls.Add(this.labBoxNo);
            this.groupBox2.Controls.Add(this.labBoxFullStatus);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(787, 151);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "扫描区域";
            // 
            // selNoticeID
            // 
            this.selNoticeID.Location = new System.Drawing.Point(126, 37);
            this.selNoticeID.Name = "selNoticeID";
            this.selNoticeID.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.selNoticeID.Size = new System.Drawing.Size(244, 20);
            this.selNoticeID.TabIndex = 14;
            this.selNoticeID.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.selNoticeID_ButtonClick);
            this.selNoticeID.Validating += new System.ComponentModel.CancelEventHandler(this.selNoticeID_Validating);
            // 
            // txtBoxNo
            // 
            this.txtBoxNo.Location = new System.Drawing.Point(126, 73);
            this.txtBoxNo.Name = "txtBoxNo";
            this.txtBoxNo.Size = new System.Drawing.Size(244, 20);
            this.txtBoxNo.TabIndex = 13;
            this.txtBoxNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBoxNo_KeyDown);
            this.txtBoxNo.Validating += new System.ComponentModel.CancelEventHandler(this.txtBoxNo_Validating);
            // 
            // radioBtnBoxNo
            // 
            this.radioBtnBoxNo.AutoSize = true;
            this.radioBtnBoxNo.Checked = true;
            this.radioBtnBoxNo.Location = new System.Drawing.Point(12, 77);
            this.radioBtnBoxNo.Name = "radioBtnBoxNo";
            this.radioBtnBoxNo.Size = new System.Drawing.Size(73, 18);
            this.radioBtnBoxNo.TabIndex = 5;
            this.radioBtnBoxNo.TabStop = true;
            this.radioBtnBoxNo.Text = "箱      号";
            this.radioBtnBoxNo.UseVisualStyleBackColor = true;
            // 
            // radioBtnNotice
            // 
            this.radioBtnNotice.AutoSize = true;
            this.radioBtnNotice.Location = new System.Drawing.Point(12, 38);
            this.radioBtnNotice.Name = "radioBtnNotice";
            this.radioBtnNotice.Size = new System.Drawing.Size(73, 18);
            this.radioBtnNotice.TabIndex = 4;
            this.radioBtnNotice.TabStop = true;
            this.radioBtnNotice.Text = "到货通知";
            this.radioBtnNotice.UseVisualStyleBackColor = true;
            this.radioBtnNotice.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // goodsIntegrateInputer1
            // 
            this.goodsIntegrateInputer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.goodsIntegrateInputer1.Location = new System.Drawing.Point(3, 110);
            this.goodsIntegrateInputer1.Name = "goodsIntegrateInputer1";
            this.goodsIntegrateInputer1.Size = new System.Drawing.Size(781, 38);
            this.goodsIntegrateInputer1.TabIndex = 3;
            this.goodsIntegrateInputer1.UseBoxScan = false;
            // 
            // labBoxNo
            // 
            this.labBoxNo.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.labBoxNo.ForeColor = System.Drawing.Color.Red;
            this.labBoxNo.Location = new System.Drawing.Point(435, 47);
            this.labBoxNo.Name = "labBoxNo";
            this.labBoxNo.Size = new System.Drawing.Size(324, 60);
            this.labBoxNo.TabIndex = 1;
            this.labBoxNo.Text = "1234567890123456789012";
            // 
            // labBoxFullStatus
            // 
            this.labBoxFullStatus.AutoSize = true;
            this.labBoxFullStatus.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.labBoxFullStatus.ForeColor = System.Drawing.Color.Blue;
            this.labBoxFullStatus.Location = new System.Drawing.Point(441, 28);
            this.labBoxFullStatus.Name = "labBoxFullStatus";
            this.labBoxFullStatus.Size = new System.Drawing.Size(53, 14);
            this.labBoxFullStatus.TabIndex = 0;
            this.labBoxFullStatus.Text = "箱号/满";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.tableLayoutPanel1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(997, 161);
            this.panelControl1.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(993, 157);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 161);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.xtraTabControl1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.xtraTabControl2);
            this.splitContainer1.Size = new System.Drawing.Size(997, 458);
            this.splitContainer1.SplitterDistance = 222;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 3;
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(997, 222);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.dgBoxDetail);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(991, 193);
            this.xtraTabPage1.Text = "装箱明细";
            // 
            // dgBoxDetail
            // 
            this.dgBoxDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgBoxDetail.Location = new System.Drawing.Point(0, 0);
            this.dgBoxDetail.MainView = this.gvBoxDetail;
            this.dgBoxDetail.Name = "dgBoxDetail";
            this.dgBoxDetail.Size = new System.Drawing.Size(991, 193);
            this.dgBoxDetail.TabIndex = 3;
            this.dgBoxDetail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvBoxDetail});
            // 
            // gvBoxDetail
            // 
            this.gvBoxDetail.AllowAddRow = true;
            this.gvBoxDetail.AllowDeleteRow = true;
            this.gvBoxDetail.AllowSetEditColumnColor = true;
            this.gvBoxDetail.DisplayZeros = false;
            this.gvBoxDetail.GridControl = this.dgBoxDetail;
            this.gvBoxDetail.Name = "gvBoxDetail";
            this.gvBoxDetail.OptionsView.ShowGroupPanel = false;
            this.gvBoxDetail.ShowDeleteMessage = true;
            // 
            // xtraTabControl2
            // 
            this.xtraTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl2.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl2.Name = "xtraTabControl2";
            this.xtraTabControl2.SelectedTabPage = this.xtraTabPage2;
            this.xtraTabControl2.Size = new System.Drawing.Size(997, 231);
            this.xtraTabControl2.TabIndex = 3;
            this.xtraTabControl2.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage2});
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.dgGoodsDetail);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(991, 202);
            this.xtraTabPage2.Text = "货品明细";
            // 
            // dgGoodsDetail
            // 
            this.dgGoodsDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgGoodsDetail.Location = new System.Drawing.Point(0, 0);
            this.dgGoodsDetail.MainView = this.gvGoodsDetail;
            this.dgGoodsDetail.Name = "dgGoodsDetail";
            this.dgGoodsDetail.Size = new System.Drawing.Size(991, 202);
            this.dgGoodsDetail.TabIndex = 0;
            this.dgGoodsDetail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGoodsDetail});
            // 
            // gvGoodsDetail
            // 
            this.gvGoodsDetail.AllowAddRow = true;
            this.gvGoodsDetail.AllowDeleteRow = true;
            this.gvGoodsDetail.AllowSetEditColumnColor = true;
            this.gvGoodsDetail.DisplayZeros = false;
            this.gvGoodsDetail.GridControl = this.dgGoodsDetail;
            this.gvGoodsDetail.Name = "gvGoodsDetail";
            this.gvGoodsDetail.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.gvGoodsDetail.OptionsCustomization.AllowSort = false;
            this.gvGoodsDetail.OptionsMenu.EnableColumnMenu = false;
            this.gvGoodsDetail.OptionsNavigation.AutoFocusNewRow = true;
            this.gvGoodsDetail.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvGoodsDetail.OptionsSelection.InvertSelection = true;
            this.gvGoodsDetail.OptionsView.ColumnAutoWidth = false;
            this.gvGoodsDetail.OptionsView.ShowFooter = true;
            this.gvGoodsDetail.OptionsView.ShowGroupPanel = false;
            this.gvGoodsDetail.ShowDeleteMessage = true;
            // 
            // PackingExamineGoodsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(997, 619);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panelControl1);
            this.Name = "PackingExamineGoodsForm";
            this.Text = "PackingExamineGoods";
            this.Load += new System.EventHandler(this.PackingExamineGoods_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PackingExamineGoodsForm_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selNoticeID.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBoxNo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgBoxDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvBoxDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl2)).EndInit();
            this.xtraTabControl2.ResumeLayout(false);
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgGoodsDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGoodsDetail)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
