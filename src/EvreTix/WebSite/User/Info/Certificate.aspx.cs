/*
 * Shows the logged-in user's certificate image on first load, and writes an error message instead
 * when the user's State is 0 or 1 or when no certificate logo path is stored.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;

public partial class User_Info_Certificate : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            M_UserInfo mu = new B_User().GetLogin();
            if (mu.State == 0)
            {
                function.WriteErrMsg("未通过认证，添加证书并通过审核后才能显示，返回上一页进行添加认证");
                return;
            }
            if (mu.State == 1)
            {
                function.WriteErrMsg("证书正在审核中.......");
                return;
            }
            // Reached only when State is neither 0 nor 1; an empty logo path still counts as not
            // approved.
            if (mu.CerificateLogo.Length == 0)
            {
                function.WriteErrMsg("您未通过证书审核");
                return;
            }
            this.Image1.ImageUrl = mu.CerificateLogo;
        }
    }
}
