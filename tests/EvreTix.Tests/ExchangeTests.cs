/*
 * Drives ExchangePoint.aspx, ExchangeSilverCoin.aspx and ViewExpHis.aspx through Browser. It
 * checks the balances and history rows left in the database with site.Sql, which joins columns
 * with | and rows with newlines. The tests share the site collection fixture, so each one uses its
 * own member names.
 */
using System.IO;
using Xunit;

namespace EvreTix.Tests;

[Collection("site")]
public class ExchangeTests(Site site)
{
    [Fact]
    public void ExchangePointTurnsBalanceAndExperienceIntoPoints()
    {
        // The second argument sets columns on the new row; Login leaves the browser on
        // ExchangePoint.aspx.
        int id = site.AddUser("point1", "Purse=100, UserExp=50");
        var browser = site.Login("point1");
        // The page shows the name, 0 points, a balance of 100, 50 experience and both rates.
        foreach (string shown in new[] { "point1", "0点", "100元", ">50<", "1元/10点", "10分/1点" }) Assert.Contains(shown, browser.Html);

        // Exchange picks the radio option; at 1元/10点, a balance of 5 yields 50 points.
        Assert.Contains("使用资金兑换点券成功！", browser.Post("EBtnSubmit", ("Exchange", "RblBalance"), ("TxtBalance", "5")));
        // Post reads the form from the last page, so the form is fetched again after each result
        // page.
        browser.Get("/User/ExchangePoint.aspx");
        Assert.Contains("使用积分兑换点券成功！", browser.Post("EBtnSubmit", ("Exchange", "RblExp"), ("TxtExp", "20")));
        // Purse 100-5=95, UserExp 50-20=30, points 50+2=52; REAL columns print with .0.
        Assert.Equal("95.0|30|52.0", site.Sql($"select Purse, UserExp, UserPoint from ZL_User where UserID={id}"));
        Assert.Equal("50.0|使用资金5元兑换50点点券\n2.0|使用积分20分兑换2点点券", site.Sql($"select UserPoint, Detail from ZL_PointHis where UserID={id}"));
        // Only the experience exchange writes an experience row, with the spent amount negative.
        Assert.Equal("-20", site.Sql($"select score from ZL_UserExpHis where UserID={id}"));
    }

    [Fact]
    public void ExchangePointDisablesAnExchangeWhoseRateIsZero()
    {
        string config = Path.Combine(site.Root, "Config", "Site.config");
        string text = File.ReadAllText(config);
        // The site rereads Site.config on each request, so the edit applies at once; finally
        // restores the file for the other tests.
        File.WriteAllText(config, text.Replace("<MoneyExchangePointByMoney>1<", "<MoneyExchangePointByMoney>0<"));
        try
        {
            site.AddUser("point2");
            string html = site.Login("point2").Html;
            Assert.Contains("没设置，无效", html);
            Assert.Matches("id=\"RblBalance\"[^>]*disabled", html);
            // With the balance option disabled, the experience option is preselected.
            Assert.Matches("id=\"RblExp\"[^>]*checked", html);
        }
        finally { File.WriteAllText(config, text); }
    }

    [Fact]
    public void ExchangeErrorsChangeNothing()
    {
        int id = site.AddUser("point3", "Purse=10, UserExp=10");
        var browser = site.Login("point3");
        // Zero, text, and 11 against a balance of 10 all get the same message.
        foreach (string amount in new[] { "0", "abc", "11" })
        {
            browser.Get("/User/ExchangePoint.aspx");
            Assert.Contains("输入的资金额不正确，或你的资金不足", browser.Post("EBtnSubmit", ("Exchange", "RblBalance"), ("TxtBalance", amount)));
        }
        browser.Get("/User/ExchangePoint.aspx");
        Assert.Contains("输入的积分额不正确，或你的积分不足", browser.Post("EBtnSubmit", ("Exchange", "RblExp"), ("TxtExp", "11")));
        // None of the refused posts changed a balance.
        Assert.Equal("10.0|10|0.0", site.Sql($"select Purse, UserExp, UserPoint from ZL_User where UserID={id}"));
        Assert.Contains("缺少必要参数！", browser.Get("/User/Info/ViewExpHis.aspx"));
        // ExchangePoint.aspx answers a visitor with a message, while ViewExpHis.aspx redirects the
        // visitor to the login page.
        Assert.Contains("请先登录！", new Browser(site.Url).Get("/User/ExchangePoint.aspx"));
        var visitor = new Browser(site.Url);
        visitor.Get("/User/Info/ViewExpHis.aspx?PID=1");
        Assert.EndsWith("/User/Login.aspx", visitor.Url);
    }

    [Fact]
    public void ExchangeSilverCoinAsksForThePayPasswordWhereSeturlSaysSo()
    {
        // seturl lists the pages that ask for the pay password first.
        int id = site.AddUser("coin1", "UserExp=50, seturl='/User/Info/Default.aspx,/User/Info/ExchangeSilverCoin.aspx'");
        var browser = site.Login("coin1");
        browser.Get("/User/Info/ExchangeSilverCoin.aspx");
        // The member details stay hidden until the right pay password is posted.
        Assert.DoesNotContain("LblUser", browser.Html);
        Assert.Contains("密码错误,请重新输入！", browser.Post("sure", ("Second", "wrong")));
        Assert.DoesNotContain("LblUser", browser.Html);
        browser.Post("sure", ("Second", Site.PayPassword));
        Assert.Contains("10分/1元", browser.Html);

        Assert.Contains("使用积分兑换银币成功！", browser.Post("EBtnSubmit", ("TxtExp", "20")));
        // 20 experience at 10分/1元 gives 2 silver coins and leaves 30 experience.
        Assert.Equal("30|2.0", site.Sql($"select UserExp, SilverCoin from ZL_User where UserID={id}"));
        Assert.Equal("-20|使用积分20分兑换2个银币", site.Sql($"select score, detail from ZL_UserExpHis where UserID={id}"));
    }

    [Fact]
    public void ViewExpHisShowsARecordThatAnExchangeStored()
    {
        int id = site.AddUser("his1", "UserExp=50");
        var browser = site.Login("his1");
        browser.Post("EBtnSubmit", ("Exchange", "RblExp"), ("TxtExp", "30"));
        // The record ID is read from the database to build the view URL.
        string page = "/User/Info/ViewExpHis.aspx?PID=" + site.Sql($"select ExpHisID from ZL_UserExpHis where UserID={id}");
        string html = browser.Get(page);
        foreach (string shown in new[] { System.DateTime.Now.ToString("yyyy"), "127.0.0.1", "-30", "使用积分30分兑换3点点券", ">his1<" }) Assert.Contains(shown, html);
        site.AddUser("his2");
        // Another member opening the same record gets the not-found message and none of its
        // details.
        html = site.Login("his2").Get(page);
        Assert.Contains("该记录不存在！", html);
        Assert.DoesNotContain("使用积分30分兑换3点点券", html);
    }
}
