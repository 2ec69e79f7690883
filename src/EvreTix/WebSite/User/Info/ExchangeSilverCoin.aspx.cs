/*
 * Lets a logged-in user turn experience points into silver coins at the configured rate. On first
 * load the page checks whether its own path is listed in the user's seturl column. If it is, the
 * exchange panel is hidden and the password panel is shown, and sure_Click reveals the exchange
 * panel once the MD5 of the entered text matches the stored pay password. Bind fills the balance
 * labels and disables submission when either rate setting is zero. EBtnSubmit_Click deducts the
 * points, credits the coins and writes a history entry.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.Model;

/// <summary>
/// 用户积分兑换银币
/// </summary>
public partial class User_Info_ExchangeSilverCoin : BasePage
{
    private B_User buser = new B_User();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (!buser.CheckLogin())
            {
                function.WriteErrMsg("请先登录！", "/User/Login.aspx");
                return;
            }
            string currentPath = Request.CurrentExecutionFilePath;
            // Reads the user's row by ID; seturl holds a comma-separated list of page paths, each
            // compared case-insensitively with the current path.
            DataTable dt = EvreTix.SQLDAL.Sql.Sel("ZL_User", "UserID=" + base.currentUser, "");
            if (dt.Rows.Count != 0)
            {
                string seturl = dt.Rows[0]["seturl"].ToString();
                string[] setUrls = seturl.Split(',');
                for (int i = 0; i < setUrls.Length; i++)
                {
                    if (setUrls[i].ToLower() == currentPath.ToLower())
                    {//如果在此数组范围则弹出
                        DV_show.Visible = false;
                        Login.Visible = true;
                        return;
                    }
                }
            }
            Bind();
        }
    }
    public void Bind()
    {
        M_UserInfo currentUserInfo = buser.GetLogin();
        LblUser.Text = currentUserInfo.UserName;
        LblSilverCoin.Text = currentUserInfo.SilverCoin.ToString() + "元";
        LblUserExp.Text = currentUserInfo.UserExp.ToString();

        // Both settings must be non-zero, because EBtnSubmit_Click multiplies by PointSilverCoin
        // and divides by ChangeSilverCoinByExp.
        bool bIsConfigConvert = (SiteConfig.UserConfig.ChangeSilverCoinByExp != 0 && SiteConfig.UserConfig.PointSilverCoin != 0);
        if (bIsConfigConvert)
            LblExpRate.Text = SiteConfig.UserConfig.ChangeSilverCoinByExp + "分/" + SiteConfig.UserConfig.PointSilverCoin + "元";
        else
        {
            LblExpRate.Text = "没设置，无效";
            EBtnSubmit.Enabled = false;
        }
    }
    protected void sure_Click(object sender, EventArgs e)
    {
        M_UserInfo mu = buser.GetLogin();
        if (StringHelper.MD5(Second.Text) == mu.PayPassWord)
        {
            DV_show.Visible = true;
            Login.Visible = false;
            Bind();
        }
        else
        {
            Response.Write("<script>alert('密码错误,请重新输入！');</script>");
            DV_show.Visible = false;
            Login.Visible = true;

        }
    }
    protected void EBtnSubmit_Click(object sender, EventArgs e)
    {
        M_UserInfo mu = buser.GetLogin();
        double expTakeOut = DataConverter.CDouble(TxtExp.Text);

        if (expTakeOut > 0 && mu.UserExp >= expTakeOut)
        {
            // Coins = points × PointSilverCoin / ChangeSilverCoinByExp; at 100 points per 1 coin,
            // taking out 250 points adds 2.5 coins.
            double added = expTakeOut * SiteConfig.UserConfig.PointSilverCoin / SiteConfig.UserConfig.ChangeSilverCoinByExp;
            mu.UserExp = (int)(mu.UserExp - expTakeOut);
            mu.SilverCoin = mu.SilverCoin + added;

            // The history record, holding the negated point count and a text of the amounts, is
            // written only after UpDateUser reports success.
            if (buser.UpDateUser(mu))
            {
                M_UserExpHis mueh = new M_UserExpHis();
                mueh.UserID = mu.UserID;
                mueh.Operator = mu.UserID;
                mueh.OperatorIP = Request.UserHostAddress;
                mueh.score = (int)(0 - expTakeOut);
                mueh.detail = "使用积分" + expTakeOut + "分兑换" + added + "个银币";
                B_History.AddExpHis(mueh);
                function.WriteSuccessMsg("使用积分兑换银币成功！", "/User/Info/UserInfo.aspx");

            }
        }
        else
        {
            function.WriteErrMsg("输入的积分额不正确，或你的积分不足", "/User/Info/ExchangeIntegral.aspx");
        }
    }
}
