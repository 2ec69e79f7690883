/*
 * Looks up members in ZL_User and resolves the logged-in member from the Forms authentication
 * identity, whose name holds the UserID as text. GetLogin, CheckLogin and CheckIsLogin build on
 * GetUserByUserID, so each check costs one query. Purse, experience and profile updates are single
 * UPDATE statements that report success when at least one row changed. GetModel maps a row into
 * M_UserInfo, and UpDateUser writes the same fields back, except UserID, which selects the row.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员，登录信息存于Forms验证票据（票据名为UserID）
    /// </summary>
    public class B_User
    {
        /// <summary>
        /// 登录的会员，未登录为空会员（UserID为0）
        /// </summary>
        public M_UserInfo GetLogin()
        {
            HttpContext context = HttpContext.Current;
            // A visitor gets a fresh M_UserInfo with UserID 0 rather than null, so callers can
            // read its fields without a null check.
            if (!context.Request.IsAuthenticated)
            {
                return new M_UserInfo();
            }
            // Login stores the UserID string as the ticket name. A non-numeric name parses to 0
            // and, with no matching row, also ends in an empty member.
            return GetUserByUserID(DataConverter.CLng(context.User.Identity.Name));
        }

        public bool CheckLogin()
        {
            // Also false when the ticket names a member no longer in ZL_User.
            return GetLogin().UserID > 0;
        }

        /// <summary>
        /// 未登录则转到登录页
        /// </summary>
        public void CheckIsLogin()
        {
            if (!CheckLogin())
            {
                FormsAuthentication.RedirectToLoginPage();
                // Ending the response keeps the page from running on after the redirect is issued.
                HttpContext.Current.Response.End();
            }
        }

        /// <summary>
        /// 没有该会员时为空会员（UserID为0）
        /// </summary>
        public M_UserInfo GetUserByUserID(int userId)
        {
            DataTable dt = Sql.Query("select * from ZL_User where UserID=@p0", userId);
            // Unlike GetUserByName, a miss returns an empty member, not null.
            return dt.Rows.Count > 0 ? GetModel(dt.Rows[0]) : new M_UserInfo();
        }

        /// <summary>
        /// 没有该会员时为null
        /// </summary>
        public M_UserInfo GetUserByName(string userName)
        {
            DataTable dt = Sql.Query("select * from ZL_User where UserName=@p0", userName);
            return dt.Rows.Count > 0 ? GetModel(dt.Rows[0]) : null;
        }

        /// <summary>
        /// 没有该会员时为0
        /// </summary>
        public int GetUserIDByName(string userName)
        {
            M_UserInfo info = GetUserByName(userName);
            // Turns the null miss from GetUserByName into 0.
            return info == null ? 0 : info.UserID;
        }

        /// <summary>
        /// 会员的真实姓名
        /// </summary>
        public string GetTrueNameByUserID(int userId)
        {
            DataTable dt = Sql.Query("select TrueName from ZL_User where UserID=@p0", userId);
            // Returns an empty string for a missing member.
            return dt.Rows.Count > 0 ? dt.Rows[0]["TrueName"].ToString() : "";
        }

        /// <summary>
        /// 余额不足时不扣除，为false
        /// </summary>
        public bool MinusPurse(int userId, double money)
        {
            // The balance check sits in the WHERE of the same UPDATE, with no separate read. With
            // Purse 10, money 11 matches no row, so the call returns false and Purse stays 10. @p0
            // appears twice but is bound once.
            return Sql.Exec("update ZL_User set Purse=Purse-@p0 where UserID=@p1 and Purse>=@p0", money, userId) > 0;
        }

        public bool AddPurse(int userId, double money)
        {
            // Unconditional; false only when no row has that UserID.
            return Sql.Exec("update ZL_User set Purse=Purse+@p0 where UserID=@p1", money, userId) > 0;
        }

        public bool AddExp(int userId, int exp)
        {
            return Sql.Exec("update ZL_User set UserExp=UserExp+@p0 where UserID=@p1", exp, userId) > 0;
        }

        public bool UpDateUser(M_UserInfo info)
        {
            // Overwrites every listed column, so info should first be loaded with GetUserByUserID,
            // since a fresh M_UserInfo would zero the balances. TrueName is not written.
            return Sql.Exec("update ZL_User set UserName=@p0, Email=@p1, PayPassWord=@p2, CerificateLogo=@p3, GroupID=@p4, UserExp=@p5, Status=@p6, State=@p7, Purse=@p8, UserPoint=@p9, SilverCoin=@p10 where UserID=@p11",
                info.UserName, info.Email, info.PayPassWord, info.CerificateLogo, info.GroupID, info.UserExp, info.Status, info.State, info.Purse, info.UserPoint, info.SilverCoin, info.UserID) > 0;
        }

        private static M_UserInfo GetModel(DataRow dr)
        {
            M_UserInfo info = new M_UserInfo();
            // Numbers go through DataConverter, so a NULL or unparsable column becomes 0 instead
            // of throwing. Strings use ToString, so NULL becomes an empty string.
            info.UserID = DataConverter.CLng(dr["UserID"]);
            info.GroupID = DataConverter.CLng(dr["GroupID"]);
            info.UserExp = DataConverter.CLng(dr["UserExp"]);
            info.Status = DataConverter.CLng(dr["Status"]);
            info.State = DataConverter.CLng(dr["State"]);
            info.UserName = dr["UserName"].ToString();
            info.Email = dr["Email"].ToString();
            info.PayPassWord = dr["PayPassWord"].ToString();
            info.CerificateLogo = dr["CerificateLogo"].ToString();
            info.Purse = DataConverter.CDouble(dr["Purse"]);
            info.UserPoint = DataConverter.CDouble(dr["UserPoint"]);
            info.SilverCoin = DataConverter.CDouble(dr["SilverCoin"]);
            return info;
        }
    }
}
