/*
 * Counts, lists and updates a member's invitation rows in ZL_InviteRecord, filtered on UserID plus
 * the isValid and isReset flags. Each method is a single Sql call.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 推广记录：会员（UserID）推荐的会员（RecommUserId），isValid为有效，isReset为返利已转入资金
    /// </summary>
    public class B_InviteRecord
    {
        public int GetCountNum(int userId)
        {
            // count(*) always yields one row, so Rows[0][0] exists even when the member has no
            // rows, and the result is then 0.
            return DataConverter.CLng(Sql.Query("select count(*) from ZL_InviteRecord where UserID=@p0", userId).Rows[0][0]);
        }

        public int GetCountIsVal(int userId)
        {
            return DataConverter.CLng(Sql.Query("select count(*) from ZL_InviteRecord where UserID=@p0 and isValid=1", userId).Rows[0][0]);
        }

        public DataTable GetSelecByResetAndUser(int isReset, int userId)
        {
            return Sql.Query("select * from ZL_InviteRecord where isReset=@p0 and UserID=@p1", isReset, userId);
        }

        /// <summary>
        /// Same as the two-argument overload, with an added isValid filter.
        /// </summary>
        public DataTable GetSelecByResetAndUser(int isReset, int userId, int isValid)
        {
            return Sql.Query("select * from ZL_InviteRecord where isReset=@p0 and UserID=@p1 and isValid=@p2", isReset, userId, isValid);
        }

        public void GetUpdateVali(int isValid, int id)
        {
            // Targets a single row by its id, not by member.
            Sql.Exec("update ZL_InviteRecord set isValid=@p0 where id=@p1", isValid, id);
        }

        /// <summary>
        /// 该会员有效推广记录的isReset
        /// </summary>
        public bool GetUpdateSet(int userId, int isReset)
        {
            // userId binds to @p0 and isReset to @p1, although they appear in the opposite order
            // in the text. Returns false when the member has no valid row.
            return Sql.Exec("update ZL_InviteRecord set isReset=@p1 where UserID=@p0 and isValid=1", userId, isReset) > 0;
        }
    }
}
