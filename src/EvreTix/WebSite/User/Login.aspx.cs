/*
 * Checks the typed user name and the MD5 of the typed password against ZL_User. On a match it
 * issues a session Forms cookie naming the UserID, then redirects to ReturnUrl or the default
 * page.
 */
using System;
using System.Data;
using System.Web.Security;
using EvreTix.Common;
using EvreTix.SQLDAL;
namespace EvreTix.WebSite.User
{
    public partial class Login : System.Web.UI.Page
    {
        protected void EBtnSubmit_Click(object sender, EventArgs e)
        {
            // The password is hashed with StringHelper.MD5 before comparison, so UserPwd holds
            // lowercase hex hashes.
            DataTable dt = Sql.Query("select UserID from ZL_User where UserName=@p0 and UserPwd=@p1", TxtUserName.Text, StringHelper.MD5(TxtPassword.Text));
            if (dt.Rows.Count > 0)
            {
                //登录后返回ReturnUrl，没有则到默认页（Mono的RedirectFromLoginPage不用defaultUrl）
                FormsAuthentication.SetAuthCookie(dt.Rows[0]["UserID"].ToString(), false);
                // MemberTests show that the default page is /User/ExchangePoint.aspx.
                Response.Redirect(Request.QueryString["ReturnUrl"] ?? FormsAuthentication.DefaultUrl);
            }
            else
            {
                // On failure the page renders again with the alert, so the visitor stays on
                // Login.aspx without a cookie.
                Response.Write("<script>alert('用户名或密码错误！');</script>");
            }
        }
    }
}
