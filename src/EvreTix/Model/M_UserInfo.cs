/*
 * Holds one ZL_User row as filled by B_User.GetModel. A fresh instance is the empty member: UserID
 * 0, empty strings and zero balances. GetLogin and GetUserByUserID return it when no member
 * matches.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class M_UserInfo
    {
        public int UserID { get; set; }
        public int GroupID { get; set; }
        public int UserExp { get; set; }
        public int Status { get; set; }
        public int State { get; set; }
        public string UserName { get; set; } = "";
        public string Email { get; set; } = "";
        public string PayPassWord { get; set; } = "";
        public string CerificateLogo { get; set; } = "";
        public double Purse { get; set; }
        public double UserPoint { get; set; }
        public double SilverCoin { get; set; }
    }
}
