/*
 * Reads member groups from ZL_Group through Sql. It returns either one group's name, upgrade fee
 * and rebate rate by ID, or an ID and name list filtered by condition text that the caller
 * supplies.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员组
    /// </summary>
    public class B_Group
    {
        /// <summary>
        /// 没有该会员组时为空会员组
        /// </summary>
        public M_Group GetByID(int groupId)
        {
            // Starts with an empty group, so a missing ID yields an empty GroupName and a zero fee
            // and rate, never null.
            M_Group info = new M_Group();
            DataTable dt = Sql.Query("select * from ZL_Group where GroupID=@p0", groupId);
            if (dt.Rows.Count > 0)
            {
                info.GroupName = dt.Rows[0]["GroupName"].ToString();
                info.UpGradeMoney = DataConverter.CDouble(dt.Rows[0]["UpGradeMoney"]);
                info.RebateRate = DataConverter.CDouble(dt.Rows[0]["RebateRate"]);
            }
            return info;
        }

        /// <summary>
        /// 会员组的GroupID、GroupName，condition接在where 1=1后
        /// </summary>
        public DataTable GetGroupWhere(string condition)
        {
            // condition is appended as raw text right after "where 1=1", so it must begin with a
            // space and "and", e.g. " and RegSelect>0". An empty condition returns every group.
            return Sql.Query("select GroupID, GroupName from ZL_Group where 1=1" + condition);
        }
    }
}
