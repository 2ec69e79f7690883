/*
 * Lets a logged-in user give experience to another user while paying a commission from Purse at
 * IntegralPercentage percent. Typing a receiver name fills TrueName, and typing a score shows a
 * preview of the commission. On submit the code checks, in order, the pay password, the page
 * validators, that a receiver was found, that rblExp is "3" and that the sender has enough
 * experience. It then takes the commission and the experience from the sender, logs the gift, adds
 * the experience to the receiver and logs the receipt. The refund flag lets the catch block return
 * the sender's deductions if an exception occurs after they are taken but before the receiver is
 * credited.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;
public partial class User_Info_PostPointP : BasePage
{
    B_User buser = new B_User();
    B_Group bgp = new B_Group();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (!buser.CheckLogin())
            {
                Response.Write("<script>alert('请先登录！');location.href='/User/Login.aspx'</script>");
                return;
            }
            M_UserInfo uinfo = buser.GetLogin();
            HdnUserID.Value = uinfo.UserID.ToString();
            UserName2.Text = "";
            lblCoin.Text = uinfo.Purse.ToString();
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
            M_UserInfo uinfo = buser.GetLogin();
            // The MD5 hash of the entered second password is compared with the stored PayPassWord.
            if (StringHelper.MD5(Second.Text) == uinfo.PayPassWord)
            {
                if (this.Page.IsValid)
                {
                    M_UserInfo mu = buser.GetLogin();
                    int UserID = mu.UserID;
                    int Score = DataConverter.CLng(TxtScore.Text);
                    double purse = GetPurse(Score);
                    M_UserInfo receiver = buser.GetUserByName(UserName2.Text);
                    //判断积分是否可以赠送
                    if ((TrueName.Text != "没有对应用户") && (TrueName.Text != ""))
                    {
                        // The commission can be negative only when IntegralPercentage is negative,
                        // so a non-positive score is the usual reason for this message.
                        if (Score <= 0 || purse < 0)
                        {
                            ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('请输入正确的积分数！');</script>");
                        }
                        else if ((rblExp.Value == "3") && (mu.UserExp - Score) >= 0)
                        {
                            // Set to true once the sender has been charged, and set back to false
                            // once the receiver has been credited.
                            bool refund = false;
                            try
                            {
                                //*首先扣除自身用户表里的资金和积分
                                if (buser.MinusPurse(UserID, purse) && buser.AddExp(UserID, -Score))
                                {
                                    refund = true;
                                    //**生成一个赠送的用户积分记录
                                    M_UserExpDomP gm = new M_UserExpDomP();
                                    gm.UserID = mu.UserID;
                                    gm.Operator = mu.UserID;
                                    gm.Detail = mu.UserName + "赠送给" + receiver.UserName + ":" + Score + "积分，付佣金：" + purse + "金额" + TxtDetail.Text;
                                    // The giving record stores the negative commission as its
                                    // Score, not the number of points given.
                                    gm.Score = -purse;
                                    gm.HisTime = DateTime.Now;
                                    gm.OperatorIP = Request.UserHostAddress;
                                    B_History.GetInsert(gm);
                                }
                                else
                                {
                                    ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('您的金额不足，目前余金额为" + mu.Purse + "元！');</script>");
                                    return;
                                }
                                //*积分提升
                                if (buser.AddExp(receiver.UserID, Score))
                                {
                                    // Clearing the flag here stops a later exception from
                                    // refunding a gift that has already been delivered.
                                    refund = false;
                                    //**生成一个获得积分的积分记录
                                    M_UserExpHis Exp = new M_UserExpHis();
                                    Exp.UserID = receiver.UserID;
                                    Exp.Operator = mu.UserID;
                                    Exp.detail = receiver.UserName + "获得" + mu.UserName + "赠送:" + Score + "积分 " + TxtDetail.Text;
                                    Exp.score = Score;
                                    Exp.HisTime = DateTime.Now;
                                    Exp.OperatorIP = Request.UserHostAddress;
                                    B_History.AddExpHis(Exp);
                                }
                                // After the alert, the script reloads the same URL so the balances
                                // shown are refreshed.
                                Response.Write("<script>alert('成功赠送" + Score + "个积分');window.location.href=window.location.href;</script>");
                            }
                            catch
                            {
                                //*赠送未完成，退回扣除的资金和积分
                                if (refund)
                                {
                                    // This adds back exactly the purse and experience taken by
                                    // MinusPurse and AddExp above.
                                    buser.AddPurse(UserID, purse);
                                    buser.AddExp(UserID, Score);
                                }
                                ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('赠送失败！');</script>");
                            }
                        }
                        else
                        { ClientScript.RegisterStartupScript(typeof(string), "script", "<script>alert('您的积分不足，目前剩余" + mu.UserExp + "分！');</script>"); }
                    }
                    else
                    { Response.Write("<script>alert('用户信息有误，请核对！'); </script>"); }
                }
            }
            else
            {
                Response.Write("<script>alert('二级密码错误,请重新输入！');</script>");
            }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        Response.Redirect("Userinfo.aspx?id=" + HdnUserID.Value);
    }
    /// <summary>
    /// Shows the commission for a positive score; any other input clears both boxes.
    /// </summary>
    protected void TxtScore_TextChanged(object sender, EventArgs e)
    {
        if (DataConverter.CDouble(TxtScore.Text) > 0)
        {
            double purse = GetPurse(Convert.ToDouble(TxtScore.Text));
            Txtpurse.Text = purse.ToString();
        }
        else
        { TxtScore.Text = ""; Txtpurse.Text = ""; }
    }
    /// <summary>
    /// 赠送积分要付的佣金
    /// </summary>
    private double GetPurse(double score)
    {
        // Example: a score of 200 with IntegralPercentage 5 gives a commission of 10.
        return score * SiteConfig.UserConfig.IntegralPercentage / 100;
    }
    #region 根据用户名查询真实姓名
    protected void UserName2_TextChanged(object sender, EventArgs e)
    {
        // An ID of 0 means no user has that name.
        int UserID = buser.GetUserIDByName(UserName2.Text);
        if (UserID == 0)
        {
            TrueName.Text = "没有对应用户";
        }
        else
        {
            TrueName.Text = buser.GetTrueNameByUserID(UserID);
        }
    }
    #endregion
}
