/*
 * Reads the box goods of one arrival notice: the BoxDetail rows of every box whose Box row carries
 * the given ArrivalID, wrapped in a DataSet.
 */
using System.Data;
using Torvoza.Common;

namespace Torvoza.Fgs.Agent
{
    /// <summary>到货通知单</summary>
    public static class WareArrival
    {
        /// <summary>通知单数据：表BoxDetail为其各箱的货品</summary>
        public static DataSet SelectByID(string arrivalId)
        {
            return GenericCommon.GetDataTableDataSet(Generic.Fill(new DataTable("BoxDetail"),
                "select d.* from BoxDetail d join Box b on b.BoxNo = d.BoxNo where b.ArrivalID = @p0", arrivalId));
        }
    }
}
