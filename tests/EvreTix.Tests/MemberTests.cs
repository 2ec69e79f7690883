/*
 * Checks the login redirects, the certificate page for each review state, and AdSubmit.aspx
 * prefilling its fields from the query string.
 */
using Xunit;

namespace EvreTix.Tests;

[Collection("site")]
public class MemberTests(Site site)
{
    [Fact]
    public void LoginGoesOnToExchangePointOrReturnUrlAndAWrongPasswordStaysLoggedOut()
    {
        site.AddUser("login1", "State=2, CerificateLogo='/cert/login1.png'");
        // Without ReturnUrl, login lands on the default page.
        Assert.EndsWith("/User/ExchangePoint.aspx", site.Login("login1").Url);

        var browser = new Browser(site.Url);
        browser.Get("/User/Login.aspx?ReturnUrl=%2fUser%2fInfo%2fCertificate.aspx");
        browser.Post("EBtnSubmit", ("TxtUserName", "login1"), ("TxtPassword", Site.Password));
        // ReturnUrl takes priority; State 2 with a logo shows the logo.
        Assert.EndsWith("/User/Info/Certificate.aspx", browser.Url);
        Assert.Contains("src=\"/cert/login1.png\"", browser.Html);

        browser = new Browser(site.Url);
        browser.Get("/User/Login.aspx");
        browser.Post("EBtnSubmit", ("TxtUserName", "login1"), ("TxtPassword", "wrong"));
        // A wrong password stays on Login.aspx, and the certificate page then treats the browser
        // as not logged in.
        Assert.EndsWith("/User/Login.aspx", browser.Url);
        Assert.Contains("用户名或密码错误", browser.Html);
        Assert.Contains("未通过认证", browser.Get("/User/Info/Certificate.aspx"));
    }

    [Fact]
    public void CertificateShowsOnlyAnApprovedLogo()
    {
        site.AddUser("cert0");
        site.AddUser("cert1", "State=1, CerificateLogo='/cert/cert1.png'");
        site.AddUser("cert2", "State=2");
        // No State, State 1 with a logo, and State 2 without a logo each give a different message.
        Assert.Contains("未通过认证，添加证书并通过审核后才能显示", site.Login("cert0").Get("/User/Info/Certificate.aspx"));
        Assert.Contains("证书正在审核中", site.Login("cert1").Get("/User/Info/Certificate.aspx"));
        Assert.Contains("您未通过证书审核", site.Login("cert2").Get("/User/Info/Certificate.aspx"));
    }

    [Fact]
    public void AdSubmitShowsTitleAndPrice()
    {
        // title is URL-encoded UTF-8 for 手机.
        string html = new Browser(site.Url).Get("/User/Info/AdSubmit.aspx?title=%E6%89%8B%E6%9C%BA&price=99.5");
        Assert.Matches("name=\"Proname\"[^>]*value=\"手机\"", html);
        Assert.Matches("name=\"Wholesaleone\"[^>]*value=\"99.5\"", html);
    }
}
