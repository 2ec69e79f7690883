/*
 * Shows the logged-in user's referral records and the rebate income earned from them, and lets the
 * user move that income into their purse. On first load GetUpdata marks pending referrals valid
 * once the referred user has orders, Bind pages the referral list, and GetMyMoney totals rebates
 * over the valid rows through SumRebate. btnRe_Click recomputes the same total, adds it to the
 * purse, logs it and sets a flag on the user's referrals so they drop out of later totals. The
 * isValid and isReset columns in the binv store decide which rows each step sees.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.SQLDAL;
using EvreTix.Model;
using System.Data;
using EvreTix.Components;

/// <summary>
/// 推广返利收入
/// </summary>
public partial class User_Info_MyGetMoney : System.Web.UI.Page
{
    private B_InviteRecord binv = new B_InviteRecord();
    private B_User buser = new B_User();
    private B_UserOrderList buserorderlist = new B_UserOrderList();
    private B_Group bgroup = new B_Group();
    private B_OrderList borderlist = new B_OrderList();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            M_UserInfo mu = buser.GetLogin();
            //反复更新＋出奖
            GetUpdata();
            Bind();
            lblCountNum.Text = binv.GetCountNum(mu.UserID).ToString();
            lblCountIsVal.Text = binv.GetCountIsVal(mu.UserID).ToString();
            GetMyMoney();
        }
    }
    //更新
    private void GetUpdata()
    {
        // Rows are fetched with 0 as the reset filter; each one is re-checked below only while
        // both its isValid and isReset columns are still 0, so a record is validated at most once.
        DataTable dt = binv.GetSelecByResetAndUser(0, buser.GetLogin().UserID);
        if (dt != null && dt.Rows.Count > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                //推荐记录的ID
                int id = DataConverter.CLng(dr["id"]);
                //推荐人ID
                string RecommUserId = dr["RecommUserId"].ToString();
                //验证后的状态
                int isValid = DataConverter.CLng(dr["isValid"]);
                int isReset = DataConverter.CLng(dr["isReset"]);
                //(重处理)还没确认是否有效状态的，和重处理前为0的
                if (isValid == 0 && isReset == 0)
                {
                    // The user whose ID is stored in RecommUserId must exist with a positive ID
                    // and Status 0 for the row to be checked.
                    M_UserInfo mu = buser.GetUserByUserID(DataConverter.CLng(RecommUserId));
                    //没有被推荐的人就不会要求更改。
                    if (mu != null && mu.UserID > 0 && mu.Status == 0)
                    {
                        //判断会员是否满足要求－－－》总订单、成功订单有满足要求 编号和名字都一样的
                        DataTable dtl = buserorderlist.GetUserlist(mu.UserName, 4);
                        // Both order sources are queried by user name with the argument 4; a row
                        // in either one is enough to set isValid to 1 for this record id.
                        DataTable dtls = borderlist.GetUserlist(mu.UserName, 4);
                        //判断是否要给分钱
                        if ((dtl != null && dtl.Rows.Count > 0) || (dtls != null && dtls.Rows.Count > 0))
                        {
                            //可以分钱就更新推荐表，确认是有效单位
                            binv.GetUpdateVali(1, id);
                        }
                    }
                }
            }
        }
    }

    

    /// <summary>
    /// Adds the rebate total of rows fetched with reset 0 and valid flag 1 to the number already in
    /// lblIncome, then copies the label text into hfRemoney. With no such rows the label text is
    /// copied unchanged.
    /// </summary>
    public void GetMyMoney()
    {
        //判断该用户是否已经提出现金
        M_UserInfo mu = buser.GetLogin();
        DataTable dt = binv.GetSelecByResetAndUser(0, mu.UserID, 1);
        if (dt != null && dt.Rows.Count > 0)
        {
            double income = SumRebate(dt, DataConverter.CDouble(this.lblIncome.Text));
            this.lblIncome.Text = income.ToString();


        }
        this.hfRemoney.Value = lblIncome.Text;
    }

    /// <summary>
    /// For each referral row, multiplies the referred user's group RebateRate by every Ordersamount
    /// in both order sources and adds the products to income. For example, rate 0.05 with orders of
    /// 200 and 100 adds 15. A user with rows in both sources contributes from each.
    /// </summary>
    private double SumRebate(DataTable dt, double income)
    {
        if (dt != null && dt.Rows.Count > 0)
        {
            //记得==1，标志该记录为已经转换进账户的，下次不再计算入收入
            foreach (DataRow dr in dt.Rows)
            {
                M_UserInfo muf = buser.GetUserByUserID(DataConverter.CLng(dr["RecommUserId"]));
                M_Group mg = bgroup.GetByID(muf.GroupID);
                DataTable dtl = buserorderlist.GetUserlist(muf.UserName, 4);
                DataTable dtls = borderlist.GetUserlist(muf.UserName, 4);
                if (dtl != null && dtl.Rows.Count > 0)
                {
                    foreach (DataRow drp in dtl.Rows)
                    {
                        income += mg.RebateRate * DataConverter.CDouble(drp["Ordersamount"]);//每订单的返利率
                    }
                }
                if (dtls != null && dtls.Rows.Count > 0)
                {
                    foreach (DataRow drp in dtls.Rows)
                    {
                        income += mg.RebateRate * DataConverter.CFloat(drp["Ordersamount"]);
                    }
                }
            }
        }
        return income;
    }

    /// <summary>
    /// Returns an empty string when no user with a positive ID is found.
    /// </summary>
    public string GetName(string userid)
    {
        M_UserInfo mu = buser.GetUserByUserID(DataConverter.CLng(userid));
        if (mu != null && mu.UserID > 0)
        {
            return mu.UserName;
        }

        return "";
    }

    /// <summary>
    /// Rebuilds the request URL from server variables with an http scheme, and drops the trailing ?
    /// when the query string is empty.
    /// </summary>
    private string GetPath()
    {
        string path;
        path = "http://" + Request.ServerVariables["HTTP_HOST"] + Request.ServerVariables["PATH_INFO"] + "?" + Request.ServerVariables["QUERY_STRING"];
        if (path.EndsWith("?")) path = path.Substring(0, path.Length - 1);
        return path;
    }

    /// <summary>
    /// Any value other than "0" is shown as yes.
    /// </summary>
    public string GetisVal(string isVal)
    {
        if (isVal == "0")
        {
            return "否";
        }
        return "是";
    }

    /// <summary>
    /// The page number comes from the posted DropDownList1 value when the drop-down posted back,
    /// and otherwise from the CurrentPage query value; anything below 1 becomes page 1.
    /// </summary>
    private void Bind()
    {
        int currentPage = 0;
        if (Request.Form["DropDownList1"] != null)
        {
            currentPage = DataConverter.CLng(Request.Form["DropDownList1"]);
        }
        else
        {
            currentPage = DataConverter.CLng(Request.QueryString["CurrentPage"]);
        }

        int page = currentPage;
        if (page <= 0)
            page = 1;
        DataTable DT = binv.GetSelecByResetAndUser(0, buser.GetLogin().UserID);//缓存问题，修改无法及时刷新，直接调用方法，无缓存数据验证
        if (DT != null && DT.Rows.Count > 0)
        {
            content.Visible = true;
            nocontent.Visible = false;

            PagedDataSource pds = new PagedDataSource();
            pds.DataSource = DT.DefaultView;
            pds.AllowPaging = true;
            if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
            {
                pds.PageSize = DataConverter.CLng(Request.QueryString["txtPage"]);
            }
            // The posted txtPage is applied after the query-string one, so it wins when both are
            // present.
            if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
            {
                pds.PageSize = DataConverter.CLng(Request.Form["txtPage"]);
            }
            // PagedDataSource counts pages from zero, so page 3 becomes index 2.
            pds.CurrentPageIndex = page - 1;
            if (DT != null)
            {
                // When one page holds every row, the index resets to the first page whatever page
                // was requested.
                if (pds.PageSize >= DT.Rows.Count)
                {
                    pds.CurrentPageIndex = 0;
                    page = 1;
                }
            }
            this.repf.DataSource = pds;
            this.repf.DataBind();


            this.Allnum.Text = DT.Rows.Count.ToString();
            int pageCount = pds.PageCount;
            // Links use 1-based page numbers and end is the last page: on page 1 of 3, prev is 0
            // and next is 2.
            int prev = page - 1, next = page + 1, end = pageCount;
            // On or past the last page, next is clamped to pageCount and the next link is shown as
            // plain text.
            if (pageCount <= page)
            {
                next = pageCount;
                Downpage.Enabled = false;
            }
            else
            {
                Downpage.Enabled = true;
            }
            if (prev <= 0)
            {
                prev = 0;
                Prevpage.Enabled = false;
            }
            else
            {
                Prevpage.Enabled = true;
            }
            // The first-page link passes Currentpage=0, which the page<=0 rule above turns into
            // page 1.
            Toppage.Text = "<a href=?Currentpage=0&txtPage=" + pds.PageSize + ">首页</a>";

            if (Prevpage.Enabled)
            {
                Prevpage.Text = "<a href=?Currentpage=" + Convert.ToString(prev) + "&txtPage=" + pds.PageSize + ">上一页</a>";
            }
            else
            {
                Prevpage.Text = "上一页";
            }
            if (Downpage.Enabled)
            {
                Downpage.Text = "<a href=?Currentpage=" + Convert.ToString(next) + "&txtPage=" + pds.PageSize + ">下一页</a>";
            }
            else
            {
                Downpage.Text = "下一页";
            }
            Endpage.Text = "<a href=?Currentpage=" + end + "&txtPage=" + pds.PageSize + ">尾页</a>";
            Nowpage.Text = page.ToString();
            PageSize.Text = pageCount.ToString();
            txtPage.Text = pds.PageSize.ToString();

            // The drop-down is rebuilt on every bind with pages 1..pageCount, and the current page
            // is selected so that its posted value drives the next Bind.
            this.DropDownList1.Items.Clear();
            for (int i = 1; i <= pageCount; i++)
            {
                DropDownList1.Items.Add(i.ToString());
            }
            for (int i = 0; i < DropDownList1.Items.Count; i++)
            {
                if (DropDownList1.Items[i].Value == Nowpage.Text)
                {
                    DropDownList1.SelectedValue = Nowpage.Text;
                    break;
                }
            }
        }
        else
        {
            content.Visible = false;
            nocontent.Visible = true;
        }
    }
    /// <summary>
    /// The new size arrives as the posted txtPage value, which Bind applies.
    /// </summary>
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        ViewState["page"] = "1";
        Bind();
    }

    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        Bind();
    }

    /// <summary>
    /// Recomputes the total from zero instead of reading the label, credits it to the purse, and
    /// only after success records history and sets the reset flag to 1 for the user's referrals so
    /// SumRebate stops counting them.
    /// </summary>
    protected void btnRe_Click(object sender, EventArgs e)
    {
        M_UserInfo mu = buser.GetLogin();
        double money = SumRebate(binv.GetSelecByResetAndUser(0, mu.UserID, 1), 0);
        bool result = buser.AddPurse(mu.UserID, money);//转账户中
        M_UserExpDomP mue = new M_UserExpDomP();
        mue.UserID = mu.UserID;
        mue.Operator = 0;
        mue.Detail = "推广返利增加资金:" + money;
        mue.Score = money;
        mue.OperatorIP = Request.UserHostAddress;
        mue.HisTime = System.DateTime.Now;
        if (result)
        {
            B_History.GetInsert(mue);
            bool r = binv.GetUpdateSet(mu.UserID, 1);
            if (r)
            {
                // Rebinding after success refreshes the list, which is filtered on reset value 0.
                ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('转入成功!')</script>");
                Bind();
            }
            else
            { ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('转入失败!')</script>"); }
        }
        else
        { ClientScript.RegisterClientScriptBlock(this.GetType(), "script", "<script>alert('转入失败!')</script>"); }
    }
}
