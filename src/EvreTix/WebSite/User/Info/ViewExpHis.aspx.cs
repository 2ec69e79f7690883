/*
 * Shows one experience history record, chosen by the PID query value, and only to the user it
 * belongs to. After the login check it rejects a non-positive PID. It also rejects a record whose
 * UserID is not the logged-in user's. RepNodeBind then fills the labels and turns the Operator ID
 * into a user name.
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
namespace EvreTix.WebSite.User.Info
{
    public partial class ViewExpHis : System.Web.UI.Page
    {
        B_User buser = new B_User();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                buser.CheckIsLogin();
                M_UserInfo mu = buser.GetLogin();
                int pid = DataConverter.CLng(Request.QueryString["PID"]);
                if (pid <= 0)
                {
                    function.WriteErrMsg("缺少必要参数！", "ExpHis.aspx");
                    return;
                }
                M_UserExpHis expHis = B_History.GetExpHis(pid);
                // Records that belong to other users get the same "record not found" message, so
                // the page does not show whether they exist.
                if (expHis.UserID != mu.UserID)
                {
                    function.WriteErrMsg("该记录不存在！", "ExpHis.aspx");
                    return;
                }
                RepNodeBind(expHis);
            }
        }
        private void RepNodeBind(M_UserExpHis info)
        {
            LblOperDate.Text = info.HisTime.ToString();
            LblOperatorIP.Text = info.OperatorIP;
            LblCount.Text = info.score.ToString();
            LblDetail.Text = info.detail;
            // Operator holds a user ID, so one more lookup is needed to show that user's name.
            LblOperator.Text = buser.GetUserByUserID(info.Operator).UserName;
        }
    }
}
