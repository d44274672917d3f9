/*
 * SQLite data access. Each query opens its own connection to GlobalObject.DatabaseFile, which
 * creates the schema from the embedded schema.sql when the file does not exist yet. Queries bind
 * positional @p0, @p1 … parameters and dispose the connection afterwards. Fill copies reader rows
 * into a DataTable, and the public queries wrap that table in a new DataSet.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using Torvoza.Common;

namespace Torvoza.Fgs.Agent
{
    /// <summary>通用数据访问</summary>
    public static class Generic
    {
        /// <summary>服务器当前时间</summary>
        public static DateTime GetServerDate()
        {
            using (SqliteConnection conn = Open())
                return DateTime.Parse((string)Command(conn, "select datetime('now', 'localtime')").ExecuteScalar());
        }

        /// <summary>取表中keyField为keyValue的行的field值，无则null</summary>
        public static object GetScaleData(string table, string keyField, string keyValue, string field)
        {
            using (SqliteConnection conn = Open())
                return Command(conn, string.Format("select {0} from {1} where {2} = @p0", field, table, keyField), keyValue).ExecuteScalar();
        }

        /// <summary>按条件（以 and 开头）查询表</summary>
        public static DataSet GetTableData(string table, string fields, string filter)
        {
            // The filter is appended after where 1=1, so an empty filter returns every row and a
            // non-empty one must begin with and.
            return GenericCommon.GetDataTableDataSet(Fill(new DataTable(table), string.Format("select {0} from {1} where 1=1 {2}", fields, table, filter)));
        }

        /// <summary>采购入库可选的到货通知单，参数为空则不过滤</summary>
        public static DataSet GetArrivalListForPureceipt(string arrivalId, string warehouseNo, string userId)
        {
            // An empty argument turns its condition off, so ('', 'W01') returns every arrival for
            // warehouse W01. A null argument binds as DBNull, which fails both tests and returns
            // no rows.
            return GenericCommon.GetDataTableDataSet(Fill(new DataTable("WareArrival"),
                @"select a.ArrivalId, a.Manual_Id, a.Esti_Date, a.Supply_No, s.Supply_Abv, a.Warehouse_No, w.Warehouse_Na,
                    a.Purchase_Id, a.Quantity, a.Amount, a.Remark
                from WareArrival a left join Supply s on s.Supply_No = a.Supply_No left join Warehouse w on w.Warehouse_No = a.Warehouse_No
                where (@p0 = '' or a.ArrivalId = @p0) and (@p1 = '' or a.Warehouse_No = @p1) order by a.ArrivalId", arrivalId, warehouseNo));
        }

        /// <summary>打开数据库，新库先按schema.sql建表</summary>
        internal static SqliteConnection Open()
        {
            // This check runs before Open, because opening creates the file. A file that already
            // exists, even an empty one, gets no schema.
            bool isNew = !File.Exists(GlobalObject.DatabaseFile);
            SqliteConnection conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = GlobalObject.DatabaseFile }.ToString());
            conn.Open();
            if (isNew)
            {
                // The resource must be named exactly schema.sql. A missing resource gives a null
                // stream, and the StreamReader constructor then throws.
                using (StreamReader reader = new StreamReader(typeof(Generic).Assembly.GetManifestResourceStream("schema.sql")))
                    Command(conn, reader.ReadToEnd()).ExecuteNonQuery();
            }
            return conn;
        }

        /// <summary>参数依次为 @p0, @p1 …</summary>
        internal static SqliteCommand Command(SqliteConnection conn, string sql, params object[] values)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // Null values become DBNull so they bind as SQL NULL, and parameter names follow
            // argument position, so values[0] is @p0.
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>查询结果填入表；表中已有的列保留其类型，列按查询顺序排列</summary>
        internal static DataTable Fill(DataTable dt, string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteDataReader reader = Command(conn, sql, values).ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // A column the caller added keeps its type, while new columns take the
                    // reader's type. SetOrdinal lines up table column i with reader column i,
                    // which the row copy below relies on.
                    if (!dt.Columns.Contains(reader.GetName(i))) dt.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    dt.Columns[reader.GetName(i)].SetOrdinal(i);
                }
                while (reader.Read())
                {
                    DataRow dr = dt.NewRow();
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (!reader.IsDBNull(i)) dr[i] = Convert.ChangeType(reader.GetValue(i), dt.Columns[i].DataType);
                    dt.Rows.Add(dr);
                }
            }
            // Marks the filled rows as unchanged, so only later edits count as pending changes.
            dt.AcceptChanges();
            return dt;
        }
    }
}
