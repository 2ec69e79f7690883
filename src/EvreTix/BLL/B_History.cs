/*
 * Writes point, experience and money history rows, one insert per call through Sql.Exec. It also
 * reads one experience row back by ExpHisID. Each method opens its own connection, so a history
 * row is stored apart from the balance update it records.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 点券、积分和资金记录
    /// </summary>
    public static class B_History
    {
        public static void AddPointHis(M_PointTrans info)
        {
            // No time column is written here, unlike the experience and money inserts, which take
            // HisTime from the model.
            Sql.Exec("insert into ZL_PointHis(UserID, Operator, UserPoint, OperatorIP, Detail) values(@p0, @p1, @p2, @p3, @p4)",
                info.UserID, info.Operator, info.UserPoint, info.OperatorIP, info.Detail);
        }

        public static void AddExpHis(M_UserExpHis info)
        {
            // HisTime comes from the model, which defaults it to the moment the M_UserExpHis was
            // constructed.
            Sql.Exec("insert into ZL_UserExpHis(UserID, Operator, score, OperatorIP, detail, HisTime) values(@p0, @p1, @p2, @p3, @p4, @p5)",
                info.UserID, info.Operator, info.score, info.OperatorIP, info.detail, info.HisTime);
        }

        /// <summary>
        /// 资金记录
        /// </summary>
        public static void GetInsert(M_UserExpDomP info)
        {
            // M_UserExpDomP does not default HisTime, so an unset value is stored as
            // DateTime.MinValue.
            Sql.Exec("insert into ZL_UserExpDomP(UserID, Operator, Score, Detail, OperatorIP, HisTime) values(@p0, @p1, @p2, @p3, @p4, @p5)",
                info.UserID, info.Operator, info.Score, info.Detail, info.OperatorIP, info.HisTime);
        }

        /// <summary>
        /// 没有该记录时为空记录
        /// </summary>
        public static M_UserExpHis GetExpHis(int id)
        {
            // A missing ID returns this object unfilled, with UserID 0 and HisTime set to when it
            // was constructed.
            M_UserExpHis info = new M_UserExpHis();
            DataTable dt = Sql.Query("select * from ZL_UserExpHis where ExpHisID=@p0", id);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                info.UserID = DataConverter.CLng(dr["UserID"]);
                info.Operator = DataConverter.CLng(dr["Operator"]);
                info.score = DataConverter.CLng(dr["score"]);
                info.OperatorIP = dr["OperatorIP"].ToString();
                info.detail = dr["detail"].ToString();
                // The explicit cast needs the provider to return the column as a DateTime; another
                // type or DBNull throws InvalidCastException.
                info.HisTime = (System.DateTime)dr["HisTime"];
            }
            return info;
        }
    }
}
