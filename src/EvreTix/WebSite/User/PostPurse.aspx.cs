/*
 * Transfers purse money from the logged-in user to another user named on the form. Page_Load
 * requires a login, keeps the user ID in a hidden field, pre-fills the recipient name, email, note
 * and amount from the query string, and shows the current balance. EBtnSubmit_Click checks that
 * the recipient's name and email match a stored user and that the amount is positive and within
 * the balance. It then debits the sender, credits the recipient and writes one history record for
 * each side.
 */
using System;
using System.Security.Cryptography;
using EvreTix.BLL;
using EvreTix.Common;
using System.Data.SqlClient;
using EvreTix.Model;

namespace EvreTix.WebSite.User
{
    /// <summary>
    /// PostPurse 的摘要说明
    /// </summary>
    public partial class PostPurse : BasePage
    {
        private B_User buser = new B_User();
        private B_Group bgp = new B_Group();
        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                //是否登陆 
                if (!buser.CheckLogin())
                {
                    Response.Write("<script>alert('请先登录！');location.href='/User/Login.aspx'</script>");
                    return;
                }
                M_UserInfo mu = buser.GetLogin();
                this.HdnUserID.Value = mu.UserID.ToString();
                if (!string.IsNullOrEmpty(Request.QueryString["Uname"]))
                {
                    UserName2.Text = Request.QueryString["Uname"];
                }
                // The query key is spelled emial, so links that pre-fill the email must use that
                // key.
                if (!string.IsNullOrEmpty(Request.QueryString["emial"]))
                {
                    UserEmail.Text = Request.QueryString["emial"];
                }
                if (!string.IsNullOrEmpty(Request.QueryString["con"]))
                {
                    TxtDetail.Text = Request.QueryString["con"];
                }
                if (!string.IsNullOrEmpty(Request.QueryString["num"]))
                {
                    // The amount is passed through CDouble and shown as that number, not as the
                    // raw query text.
                    TxtScore.Text = DataConverter.CDouble(Request.QueryString["num"]).ToString();
                }

                this.lblCoin.Text = mu.Purse.ToString("0.00");

            }
        }
        #endregion
        
        protected void EBtnSubmit_Click(object sender, EventArgs e)
        {
            if (Page.IsValid)
            {
                M_UserInfo mu = buser.GetLogin();
                int UserID = mu.UserID;
                double money = DataConverter.CDouble(TxtScore.Text);
                M_UserInfo mu2 = buser.GetUserByName(UserName2.Text);
                // The recipient must exist, and its stored Email must equal the entered text
                // exactly under ordinary case-sensitive string comparison.
                if (mu2 != null && mu2.Email == UserEmail.Text)
                {
                    #region//金额
                    // Only rblExp value "3" continues. A balance of 50 with an amount of 60 gives
                    // -10 and falls through to the shortage message, as does any other rblExp
                    // value.
                    if (this.rblExp.Value == "3" && money > 0 && mu.Purse - money >= 0)
                    {

                        try
                        {


                            // The sender is debited first; if MinusPurse fails, the recipient is
                            // not credited and the shortage alert is shown.
                            if (buser.MinusPurse(UserID, money))
                            {
                                M_UserExpDomP mue = new M_UserExpDomP();
                                mue.UserID = mu.UserID;
                                mue.Operator = mu.UserID;
                                mue.Detail = mu.UserName + "赠送给" + mu2.UserName + ":" + money + "金额" + TxtDetail.Text;
                                // Score is negative on the sender's record and positive on the
                                // recipient's, so the two entries mirror each other.
                                mue.Score = -money;
                                mue.HisTime = System.DateTime.Now;
                                mue.OperatorIP = Request.UserHostAddress;
                                B_History.GetInsert(mue);
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('您的金额不足，目前余金额为" + mu.Purse + "元！');</script>");
                                return;
                            }
                            if (buser.AddPurse(mu2.UserID, money))
                            {
                                M_UserExpDomP muea = new M_UserExpDomP();
                                muea.UserID = mu2.UserID;
                                muea.Operator = mu.UserID;
                                muea.Detail = mu2.UserName + "获得" + mu.UserName + "赠送:" + money + "金额 " + TxtDetail.Text;
                                muea.Score = money;
                                muea.HisTime = System.DateTime.Now;
                                muea.OperatorIP = Request.UserHostAddress;
                                B_History.GetInsert(muea);
                            }

                            // Reloading window.location.href after the alert refreshes the page,
                            // so the balance label reads the new purse.
                            Response.Write("<script>alert('成功赠送" + money + "个金额');window.location.href=window.location.href;</script>");
                            return;

                        }
                        catch
                        {
                            // Any exception thrown during the debit, credit or history steps ends
                            // here.
                            ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('请输入正确的金额！');</script>");
                        }
                    }
                    else
                    {
                        ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('您的金额不足，目前余金额为" + mu.Purse + "元！');</script>");
                        return;
                    }
                    #endregion
                }
                else
                {
                    Response.Write("<script>alert('用户信息有误，请核对！'); </script>");
                }
            }


        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Goes to Userinfo.aspx with the user ID stored in the hidden field at first load.
            Response.Redirect("Userinfo.aspx?id=" + HdnUserID.Value);
        }
    }
}
