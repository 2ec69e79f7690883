/*
 * Tests MemberUp.aspx, which moves a member into another group for that group's UpGradeMoney,
 * taken from the balance.
 */
using Xunit;

namespace EvreTix.Tests;

[Collection("site")]
public class MemberUpTests(Site site)
{
    /// <summary>
    /// last_insert_rowid runs in the same site.Sql call, so it returns the new group's ID.
    /// </summary>
    string AddGroup(string name, double fee) => site.Sql($"insert into ZL_Group(GroupName, RegSelect, UpGradeMoney) values('{name}', 0, {fee}); select last_insert_rowid();");

    [Fact]
    public void MemberUpMovesTheMemberIntoTheChosenGroupForItsFee()
    {
        int id = site.AddUser("up1", "Purse=100");
        var browser = site.Login("up1");
        // Raising every group's RegSelect by 10 leaves the page no group to offer; finally undoes
        // it so later tests see the groups again.
        site.Sql("update ZL_Group set RegSelect=RegSelect+10");
        try
        {
            browser.Get("/User/Info/MemberUp.aspx");
            Assert.Contains("没找到更高会员组", browser.Html);
            Assert.Contains("disabled=\"disabled\" id=\"EBtnSubmit\"", browser.Html);
        }
        finally { site.Sql("update ZL_Group set RegSelect=RegSelect-10"); }

        string vip = AddGroup("VIP会员", 30);
        browser.Get("/User/Info/MemberUp.aspx");
        // A new member starts in 注册会员, and the list shows each group's fee.
        foreach (string shown in new[] { "up1", "注册会员", "100元", "VIP会员-----升级费用为<font color=\"red\">30元</font>" }) Assert.Contains(shown, browser.Html);
        Assert.Contains("升级成功！", browser.Post("EBtnSubmit", ("MemberUpRule", vip)));
        // 100-30=70, and GroupID is now the new group.
        Assert.Equal($"70.0|{vip}", site.Sql($"select Purse, GroupID from ZL_User where UserID={id}"));
    }

    [Fact]
    public void MemberUpRefusesTheOwnGroupAFeeAboveTheBalanceAndAVisitor()
    {
        string own = AddGroup("银牌会员", 5);
        string gold = AddGroup("金牌会员", 50);
        int id = site.AddUser("up2", $"Purse=10, GroupID={own}");
        var browser = site.Login("up2");
        browser.Get("/User/Info/MemberUp.aspx");
        // Choosing the member's current group is refused.
        Assert.Contains("您已经是该会员组成员喽！", browser.Post("EBtnSubmit", ("MemberUpRule", own)));
        browser.Get("/User/Info/MemberUp.aspx");
        // The fee of 50 exceeds the balance of 10.
        Assert.Contains("对不起，您的余额不足！", browser.Post("EBtnSubmit", ("MemberUpRule", gold)));
        // Both refusals left the balance and the group unchanged.
        Assert.Equal($"10.0|{own}", site.Sql($"select Purse, GroupID from ZL_User where UserID={id}"));
        Assert.Contains("请先登录！", new Browser(site.Url).Get("/User/Info/MemberUp.aspx"));
    }
}
