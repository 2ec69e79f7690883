/*
 * Lets a logged-in user pay from Purse to join a member group. On the first request it lists the
 * groups with RegSelect=0 and adds each group's UpGradeMoney fee to its text. On submit it reads
 * the user again and turns away the group they already belong to. If Purse covers the fee, it
 * deducts the fee, sets GroupID and saves with UpDateUser.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.BLL;
using EvreTix.Model;
public partial class User_Info_MemberUp : System.Web.UI.Page
{
    B_User buser = new B_User();
    B_Group bgp = new B_Group();
    M_UserInfo uinfo = new M_UserInfo();

    protected void Page_Load(object sender, EventArgs e)
    {
        // The attribute is added on every load; when the confirm dialog returns false, the browser
        // cancels the postback.
        EBtnSubmit.Attributes.Add("onclick", "javascript:return confirm('确定升级?');");
        if (!Page.IsPostBack)
        {
            if (!buser.CheckLogin())
            {
                EvreTix.Common.function.WriteErrMsg("请先登录！", "/User/Login.aspx");
                return;
            }
            uinfo = buser.GetLogin();
            LblUser.Text = uinfo.UserName;
            LblUserGrade.Text = bgp.GetByID(uinfo.GroupID).GroupName;
            LblBalance.Text = uinfo.Purse.ToString() + "元";
            //把不是免费的会员信息添加到列表里
            DataTable dt = bgp.GetGroupWhere(" and RegSelect=0");
            if (dt != null && dt.Rows.Count > 0)
            {
                MemberUpRule.DataSource = dt;
                MemberUpRule.DataTextField = "GroupName";
                MemberUpRule.DataValueField = "GroupID";
                MemberUpRule.DataBind();
                for (int i = 0; i < MemberUpRule.Items.Count; i++)
                {

                    // Each list item gets one more GetByID lookup, which reads that group's fee
                    // from the item's GroupID value.
                    MemberUpRule.Items[i].Text += "-----升级费用为<font color=\"red\">" + bgp.GetByID(Convert.ToInt32(MemberUpRule.Items[i].Value)).UpGradeMoney + "元</font>";
                }
            }
            else
            {
                MemberUpRule.Items.Add(new ListItem("没找到更高会员组"));
                EBtnSubmit.Enabled = false;
            }
        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        
        uinfo = buser.GetLogin();
        // Response.End stops the request here, so the purchase below never runs for the group the
        // user is already in.
        if (uinfo.GroupID == Convert.ToInt32(MemberUpRule.SelectedValue))
        { Response.Write("<script>alert('您已经是该会员组成员喽！');location.href='MemberUp.aspx'</script>"); Response.End(); }
        // Example: Purse 100 and a fee of 30 passes this check and leaves 70 after the deduction
        // below.
        if (uinfo.Purse >= bgp.GetByID(Convert.ToInt32(MemberUpRule.SelectedValue)).UpGradeMoney)
        {
            uinfo.Purse -= bgp.GetByID(Convert.ToInt32(MemberUpRule.SelectedValue)).UpGradeMoney;
            uinfo.GroupID = Convert.ToInt32(MemberUpRule.SelectedValue);
            buser.UpDateUser(uinfo);
            Response.Write("<script>alert('升级成功！');location.href='MemberUp.aspx'</script>");
        }
        else
        {
            Response.Write("<script>alert('对不起，您的余额不足！');</script>");
        }
    }
}
