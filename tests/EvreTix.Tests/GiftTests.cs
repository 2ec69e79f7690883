/*
 * Tests giving money on PostPurse.aspx and experience points on PostPointP.aspx between two
 * members, checking both balances and the money and experience history rows. The point gift
 * charges the giver a money fee, asks for the pay password and identifies the receiver by name
 * through AutoPostBack.
 */
using Xunit;

namespace EvreTix.Tests;

[Collection("site")]
public class GiftTests(Site site)
{
    [Fact]
    public void PostPurseGivesMoneyToAMemberWhoseNameAndEmailMatch()
    {
        int giver = site.AddUser("purse1", "Purse=100");
        int receiver = site.AddUser("purse2");
        var browser = site.Login("purse1");
        // Uname, emial, con and num prefill the receiver's name, email, message and amount.
        browser.Get("/User/PostPurse.aspx?Uname=purse2&emial=purse2@mail.cn&con=hi&num=30");
        // The balance is shown with two decimals.
        foreach (string shown in new[] { "100.00", "value=\"purse2\"", "value=\"purse2@mail.cn\"", "value=\"hi\"", "value=\"30\"" }) Assert.Contains(shown, browser.Html);

        Assert.Contains("成功赠送30个金额", browser.Post("EBtnSubmit"));
        // Ordered by UserID, the giver comes first: 100-30=70, then the receiver's 0+30=30.
        Assert.Equal("70.0\n30.0", site.Sql($"select Purse from ZL_User where UserID in ({giver}, {receiver}) order by UserID"));
        // The gift writes one money row for each side, both with the giver as Operator.
        Assert.Equal($"{giver}|-30.0\n{receiver}|30.0", site.Sql($"select UserID, Score from ZL_UserExpDomP where Operator={giver} order by ID"));
        browser.Get("/User/PostPurse.aspx");
        browser.Post("Button1");
        // Button1 leads to the giver's Userinfo page.
        Assert.EndsWith("/User/Userinfo.aspx?id=" + giver, browser.Url);
    }

    [Fact]
    public void PostPurseRefusesAWrongReceiverOrAnAmountAboveTheBalance()
    {
        int giver = site.AddUser("purse3", "Purse=100");
        site.AddUser("purse4");
        var browser = site.Login("purse3");
        browser.Get("/User/PostPurse.aspx?Uname=purse4&emial=other@mail.cn&num=30");
        // The email does not belong to purse4, so the gift is refused.
        Assert.Contains("用户信息有误，请核对！", browser.Post("EBtnSubmit"));
        // With the email corrected, 101 exceeds the balance of 100.
        Assert.Contains("您的金额不足，目前余金额为100元！", browser.Post("EBtnSubmit", ("UserEmail", "purse4@mail.cn"), ("TxtScore", "101")));
        // Neither refusal moved money or wrote a money row.
        Assert.Equal("100.0|0", site.Sql($"select Purse, (select count(*) from ZL_UserExpDomP where UserID={giver}) from ZL_User where UserID={giver}"));
    }

    /// <summary>Logs in as giver and types the receiver's name and the points on PostPointP.aspx, as AutoPostBack does.</summary>
    Browser TypeGift(string giver, string receiver, string points)
    {
        var browser = site.Login(giver);
        browser.Get("/User/Info/PostPointP.aspx");
        // Each post with a null button sets __EVENTTARGET the way an AutoPostBack change does,
        // first for the name, then for the points.
        browser.Post(null, ("__EVENTTARGET", "UserName2"), ("UserName2", receiver));
        browser.Post(null, ("__EVENTTARGET", "TxtScore"), ("TxtScore", points));
        return browser;
    }

    [Fact]
    public void PostPointPGivesPointsForAFee()
    {
        int giver = site.AddUser("point5", "Purse=100, UserExp=50");
        int receiver = site.AddUser("point6", "TrueName='张三'");
        var browser = TypeGift("point5", "point6", "20");
        Assert.Contains(">张三<", browser.Html);
        // 20 points carry a fee of 2, shown in a field.
        Assert.Contains("value=\"2\"", browser.Html);

        // Txtpurse is posted as 0, yet 2 is charged, so the fee is not taken from that field.
        Assert.Contains("成功赠送20个积分", browser.Post("EBtnSubmit", ("Second", Site.PayPassword), ("Txtpurse", "0")));
        // The giver goes to 100-2=98 and 50-20=30; the receiver gets 20 experience.
        Assert.Equal("98.0|30\n0.0|20", site.Sql($"select Purse, UserExp from ZL_User where UserID in ({giver}, {receiver}) order by UserID"));
        Assert.Equal("-2.0", site.Sql($"select Score from ZL_UserExpDomP where UserID={giver}"));
        // The receiver's experience row is +20, with the giver as Operator.
        Assert.Equal($"20|{giver}", site.Sql($"select score, Operator from ZL_UserExpHis where UserID={receiver}"));
    }

    [Fact]
    public void PostPointPRefusesAnUnknownMemberAWrongPayPasswordAndWrongPoints()
    {
        int giver = site.AddUser("point7", "Purse=100, UserExp=50");
        site.AddUser("point8", "TrueName='李四'");
        var browser = TypeGift("point7", "nobody", "10");
        // An unknown name is flagged as soon as it is typed, and the submit is then refused.
        Assert.Contains("没有对应用户", browser.Html);
        Assert.Contains("用户信息有误，请核对！", browser.Post("EBtnSubmit", ("Second", Site.PayPassword)));

        browser = TypeGift("point7", "point8", "10");
        Assert.Contains("二级密码错误,请重新输入！", browser.Post("EBtnSubmit", ("Second", "wrong")));
        // 51 exceeds the giver's 50 experience.
        Assert.Contains("您的积分不足，目前剩余50分！", browser.Post("EBtnSubmit", ("Second", Site.PayPassword), ("TxtScore", "51")));
        Assert.Contains("请输入正确的积分数！", browser.Post("EBtnSubmit", ("Second", Site.PayPassword), ("TxtScore", "0")));
        // None of the refusals above changed the giver, the receiver or the money history.
        Assert.Equal("100.0|0|0", site.Sql($"select Purse, (select UserExp from ZL_User where UserName='point8'), (select count(*) from ZL_UserExpDomP where UserID={giver}) from ZL_User where UserID={giver}"));

        // Renaming the receiver after the form was filled makes the gift fail at submit.
        site.Sql("update ZL_User set UserName='point9' where UserName='point8'");
        Assert.Contains("赠送失败！", browser.Post("EBtnSubmit", ("Second", Site.PayPassword), ("TxtScore", "10")));
        Assert.Equal("100.0|50", site.Sql($"select Purse, UserExp from ZL_User where UserID={giver}"));
        // The balance of 0.5 is now below the fee, and the receiver's name is restored, so only
        // the fee check fails.
        site.Sql($"update ZL_User set Purse=0.5 where UserID={giver}; update ZL_User set UserName='point8' where UserName='point9'");
        Assert.Contains("您的金额不足，目前余金额为0.5元！", browser.Post("EBtnSubmit", ("Second", Site.PayPassword)));
        // The refused fee leaves both members unchanged.
        Assert.Equal("0.5|50|0", site.Sql($"select Purse, UserExp, (select UserExp from ZL_User where UserName='point8') from ZL_User where UserID={giver}"));
    }
}
