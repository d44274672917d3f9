/*
 * Box examination data: reads box rows for an arrival or for one unfinished box, and records a
 * finished box together with its labels inside one transaction.
 */
using System;
using System.Data;
using Microsoft.Data.Sqlite;
using Torvoza.Common;

namespace Torvoza.Fgs.Agent
{
    /// <summary>装箱验货</summary>
    public static class PackingExamineGoods
    {
        /// <summary>箱明细：adjType 1 通知单的所有箱，2 未验完的该箱</summary>
        public static DataSet GetBoxDetail(int adjType, string id)
        {
            DataTable dt = new DataTable("Box");
            // The columns are typed in advance so Fill keeps these types: ExamineTime is parsed
            // from stored text into DateTime, and BoxQty and ScanQty stay int.
            dt.Columns.Add("ExamineTime", typeof(DateTime));
            dt.Columns.Add("BoxQty", typeof(int));
            dt.Columns.Add("ScanQty", typeof(int));
            // adjType 1 lists every box of arrival id. adjType 2 returns box id only while its
            // ExamineTime is null. Any other value returns no rows.
            Generic.Fill(dt, @"select case when b.ExamineTime is null then '未装箱' else '已完成' end ExamineStatus, b.BoxNo, b.Purchase_ID,
                    b.ArrivalID, b.BoxType, b.Warehouse_No, w.Warehouse_Na, b.Examiner, b.ExamineTime, b.BoxQty, 0 ScanQty
                from Box b left join Warehouse w on w.Warehouse_No = b.Warehouse_No
                where (@p0 = 1 and b.ArrivalID = @p1) or (@p0 = 2 and b.BoxNo = @p1 and b.ExamineTime is null) order by b.BoxNo", adjType, id);
            return GenericCommon.GetDataTableDataSet(dt);
        }

        /// <summary>验箱完成：保存验箱人、时间及箱内标签</summary>
        public static void Completed(string boxNo, DataSet labels, string userId, string time)
        {
            using (SqliteConnection conn = Generic.Open())
            using (SqliteTransaction tran = conn.BeginTransaction())
            {
                Generic.Command(conn, "update Box set Examiner = @p0, ExamineTime = @p1 where BoxNo = @p2", userId, time, boxNo).ExecuteNonQuery();
                // Every table in labels is walked, and each of its rows must have BoxNo and
                // LabelNo columns.
                foreach (DataTable dt in labels.Tables)
                    foreach (DataRow dr in dt.Rows)
                        Generic.Command(conn, "update GoodsLabel set BoxNo = @p0 where LabelNo = @p1", dr["BoxNo"], dr["LabelNo"]).ExecuteNonQuery();
                tran.Commit();
            }
        }
    }
}
