/*
 * Gives member pages the logged-in UserID; each read of currentUser runs B_User.GetLogin and one
 * query.
 */
using EvreTix.BLL;

namespace EvreTix.Common
{
    /// <summary>
    /// 会员页的基类
    /// </summary>
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// 登录会员的UserID，未登录为0
        /// </summary>
        protected int currentUser
        {
            get { return new B_User().GetLogin().UserID; }
        }
    }
}
