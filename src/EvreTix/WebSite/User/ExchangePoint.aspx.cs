/*
 * Lets a logged-in user turn wallet money (Purse) or experience (UserExp) into points (UserPoint)
 * at rates set in SiteConfig.UserConfig. Page_Load runs on the first request only. It shows the
 * user's balances and the rate text, and it turns off any conversion whose rate has a zero on
 * either side. If neither rate is set, the submit button is turned off too. EBtnSubmit_Click loads
 * the user again and checks the amount against the chosen balance. It then works out the points
 * and saves the user with UpDateUser, and only when that save succeeds does it write history
 * records and show a success message.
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
namespace EvreTix.WebSite.User
{
    public partial class ExchangePoint : System.Web.UI.Page
    {
        /// <summary>
        /// A single B_User serves both handlers, for the login check and lookup and for saving the
        /// changed user.
        /// </summary>
        B_User buser = new B_User();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Nav1.Text = SiteConfig.UserConfig.PointName;
                // The login check runs only on the first request, and EBtnSubmit_Click calls
                // GetLogin without repeating it.
                if (!buser.CheckLogin())
                {
                    function.WriteErrMsg("请先登录！", "/User/Login.aspx");
                    return;
                }
                M_UserInfo mu = buser.GetLogin();
                LblUser.Text = mu.UserName;
                string PointName = SiteConfig.UserConfig.PointName;
                string PointUnit = SiteConfig.UserConfig.PointUnit;
                LitPointName2.Text = PointName;
                LitPointName3.Text = PointName;
                LitPointName4.Text = PointName;
                LitPointName5.Text = PointName;
                LblUserPoint.Text = mu.UserPoint + PointUnit;
                LblBalance.Text = mu.Purse + "元";
                LblUserExp.Text = mu.UserExp.ToString();

                // A rate counts as set only when both of its sides are non-zero, and the click
                // handler divides by MoneyExchangePointByMoney and UserExpExchangePointByExp.
                bool moneyRateSet = SiteConfig.UserConfig.MoneyExchangePointByMoney != 0 && SiteConfig.UserConfig.MoneyExchangePointByPoint != 0;
                bool expRateSet = SiteConfig.UserConfig.UserExpExchangePointByExp != 0 && SiteConfig.UserConfig.UserExpExchangePointByPoint != 0;

                if (!moneyRateSet && !expRateSet)
                {
                    TxtBalance.Enabled = false;
                    TxtExp.Enabled = false;
                    RblBalance.Enabled = false;
                    RblExp.Enabled = false;
                    EBtnSubmit.Enabled = false;
                    LblMoneyRate.Text = "没设置，无效";
                    LblExpRate.Text = "没设置，无效";
                }
                else
                {
                    // When only the experience rate is set, its radio button starts checked so the
                    // form opens on the option that can be used.
                    if (!moneyRateSet)
                    {
                        RblExp.Checked = true;
                        RblBalance.Enabled = false;
                        TxtBalance.Enabled = false;
                        LblMoneyRate.Text = "没设置，无效";
                    }
                    else
                    {
                        // With MoneyExchangePointByMoney = 1 and MoneyExchangePointByPoint = 10,
                        // the label reads "1元/10" followed by PointUnit.
                        LblMoneyRate.Text = SiteConfig.UserConfig.MoneyExchangePointByMoney + "元/" + SiteConfig.UserConfig.MoneyExchangePointByPoint + PointUnit;
                    }

                    if (!expRateSet)
                    {
                        RblExp.Enabled = false;
                        TxtExp.Enabled = false;
                        LblExpRate.Text = "没设置，无效";
                    }
                    else
                    {
                        LblExpRate.Text = SiteConfig.UserConfig.UserExpExchangePointByExp + "分/" + SiteConfig.UserConfig.UserExpExchangePointByPoint + PointUnit;
                    }
                }
            }
        }

        protected void EBtnSubmit_Click(object sender, EventArgs e)
        {
            M_UserInfo mu = buser.GetLogin();
            string PointName = SiteConfig.UserConfig.PointName;
            string PointUnit = SiteConfig.UserConfig.PointUnit;
            
            // The money block and the experience block are tested separately, so whichever radio
            // is checked decides which conversion runs.
            if (RblBalance.Checked)
            {
                //资金兑换积分
                double buyMoney = DataConverter.CDouble(TxtBalance.Text);
                // The amount must be positive and no more than Purse; otherwise the user gets an
                // error message and nothing changes.
                if (buyMoney > 0 && mu.Purse >= buyMoney)
                {
                    // Points = money × ByPoint / ByMoney, so 5 money at 1 money per 10 points
                    // gives 50; results can be fractional because the math is in double.
                    double buyPoint = buyMoney * SiteConfig.UserConfig.MoneyExchangePointByPoint / SiteConfig.UserConfig.MoneyExchangePointByMoney;
                    mu.Purse = mu.Purse - buyMoney;
                    mu.UserPoint = mu.UserPoint + buyPoint;
                    // History and the success message depend on UpDateUser returning true; if it
                    // returns false, no message is written.
                    if (buser.UpDateUser(mu))
                    {
                        M_PointTrans ptr = new M_PointTrans();
                        ptr.UserID = mu.UserID;
                        ptr.Operator = mu.UserID;
                        ptr.UserPoint = buyPoint;
                        ptr.OperatorIP = Request.UserHostAddress;
                        ptr.Detail = "使用资金" + buyMoney + "元兑换" + buyPoint + PointUnit + PointName;
                        B_History.AddPointHis(ptr);
                        function.WriteSuccessMsg("使用资金兑换" + PointName + "成功！", "/User/Info/UserInfo.aspx");
                    }
                }
                else
                {
                    function.WriteErrMsg("输入的资金额不正确，或你的资金不足", "/User/Info/ExchangePeriod.aspx");
                }
            }

            if (RblExp.Checked)
            {
                //用户经验兑换积分
                double buyExp = DataConverter.CDouble(TxtExp.Text);
                if (buyExp > 0 && mu.UserExp >= buyExp)
                {
                    // Points = exp × ByPoint / ByExp, so 30 experience at 10 experience per 1
                    // point gives 3 points.
                    double buyPoint = buyExp * SiteConfig.UserConfig.UserExpExchangePointByPoint / SiteConfig.UserConfig.UserExpExchangePointByExp;
                    // The int cast drops any fraction of the remaining experience, so 100 − 2.5 =
                    // 97.5 is stored as 97.
                    mu.UserExp = (int)(mu.UserExp - buyExp);
                    mu.UserPoint = mu.UserPoint + buyPoint;
                    if (buser.UpDateUser(mu))
                    {
                        M_PointTrans ptr = new M_PointTrans();
                        ptr.UserID = mu.UserID;
                        ptr.Operator = mu.UserID;
                        ptr.UserPoint = buyPoint;
                        ptr.OperatorIP = Request.UserHostAddress;
                        ptr.Detail = "使用积分" + buyExp + "分兑换" + buyPoint + PointUnit + PointName;
                        B_History.AddPointHis(ptr);

                        // The experience path writes a second record: the experience deduction as
                        // a negative score. The cast truncates toward zero, so spending 2.5 is
                        // logged as −2.
                        M_UserExpHis input = new M_UserExpHis();
                        input.UserID = mu.UserID;
                        input.Operator = mu.UserID;
                        input.OperatorIP = Request.UserHostAddress;
                        input.score = (int)(-buyExp);
                        input.detail = "使用积分" + buyExp + "分兑换" + buyPoint + PointUnit + PointName;                  
                        B_History.AddExpHis(input);

                        function.WriteSuccessMsg("使用积分兑换" + PointName + "成功！", "/User/Info/UserInfo.aspx");
                    }
                }
                else
                {
                    function.WriteErrMsg("输入的积分额不正确，或你的积分不足", "/User/Info/ExchangePeriod.aspx");
                }
            }
        }
    }
}
