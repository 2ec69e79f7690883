/*
 * Checks the member page that lists the users a member invited. One test seeds invites and orders
 * straight into the database, expects the page to count valid invites and total their rebate, and
 * expects the button post to move that rebate into the member's purse. The other test checks the
 * empty state and the paging controls. Both run against the shared Site fixture, so each uses user
 * names that no other test uses.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace EvreTix.Tests;

[Collection("site")]
public class RebateTests(Site site)
{
    [Fact]
    public void MyGetMoneyValidatesInvitesAndTransfersTheirRebate()
    {
        // The group's RebateRate of 0.5 halves each counted order. The insert and the id query run
        // in one sqlite3 call, so last_insert_rowid sees the new row.
        string group = site.Sql("insert into ZL_Group(GroupName, RegSelect, RebateRate) values('返利组', 1, 0.5); select last_insert_rowid();");
        int member = site.AddUser("ref1", "Purse=10");
        int buyer = site.AddUser("inv1", $"GroupID={group}");
        int closed = site.AddUser("inv2", $"GroupID={group}, Status=1");
        int unpaid = site.AddUser("inv3", $"GroupID={group}");
        // The assertions below count only inv1's status-4 orders: 100 from ZL_UserOrderList plus
        // 200 from ZL_OrderList, times 0.5, gives 150. inv2, which has Status=1, is not expected
        // to count its status-4 order, and inv3 has only a status-2 order.
        site.Sql($@"insert into ZL_InviteRecord(UserID, RecommUserId) values({member}, {buyer}), ({member}, {closed}), ({member}, {unpaid});
            insert into ZL_UserOrderList(UserName, OrderStatus, Ordersamount) values('inv1', 4, 100), ('inv1', 2, 1000), ('inv2', 4, 100), ('inv3', 2, 100);
            insert into ZL_OrderList(UserName, OrderStatus, Ordersamount) values('inv1', 4, 200);");
        var browser = site.Login("ref1");
        browser.Get("/User/Info/MyGetMoney.aspx");
        foreach (string shown in new[] { "<td>inv1</td><td>是</td>", "<td>inv2</td><td>否</td>", "<td>inv3</td><td>否</td>", "lblCountNum\">3<", "lblCountIsVal\">1<", "lblIncome\">150<" })
            Assert.Contains(shown, browser.Html);

        Assert.Contains("转入成功!", browser.Post("btnRe"));
        // Purse goes from 10 to 10 + 150, and sqlite3 prints the stored value as 160.0.
        Assert.Equal("160.0", site.Sql($"select Purse from ZL_User where UserID={member}"));
        Assert.Equal("推广返利增加资金:150", site.Sql($"select Detail from ZL_UserExpDomP where UserID={member}"));
        // sqlite3 joins columns with | and rows with newlines. Only the buyer's invite is expected
        // to end up marked both valid and reset.
        Assert.Equal($"{buyer}|1|1\n{closed}|0|0\n{unpaid}|0|0", site.Sql($"select RecommUserId, isValid, isReset from ZL_InviteRecord where UserID={member}"));
    }

    [Fact]
    public void MyGetMoneyPagesTheRecordsAndShowsNoContentWithoutAny()
    {
        site.AddUser("ref2");
        var browser = site.Login("ref2");
        Assert.Contains("id=\"nocontent\"", browser.Get("/User/Info/MyGetMoney.aspx"));
        Assert.DoesNotContain("id=\"content\"", browser.Html);

        // The cross join with a three-row union inserts three invite records for ref2 in one
        // statement.
        site.Sql($"insert into ZL_InviteRecord(UserID, RecommUserId) select UserID, 0 from ZL_User, (select 1 union select 2 union select 3) where UserName='ref2'");
        browser.Get("/User/Info/MyGetMoney.aspx");
        // Posting txtPage=2 sets two records per page, so three records make two pages with two
        // rows on the first.
        browser.Post(null, ("__EVENTTARGET", "txtPage"), ("txtPage", "2"));
        Assert.Equal(2, Regex.Matches(browser.Html, "<td>否</td>").Count);
        Assert.Contains("Nowpage\">1</span>/<span id=\"PageSize\">2<", browser.Html);
        Assert.Contains("<a href=?Currentpage=2&txtPage=2>下一页</a>", browser.Html);
        // Choosing page 2 in DropDownList1 leaves only the third record on screen.
        browser.Post(null, ("__EVENTTARGET", "DropDownList1"), ("DropDownList1", "2"));
        Assert.Single(Regex.Matches(browser.Html, "<td>否</td>"));
        Assert.Contains("Nowpage\">2<", browser.Html);
        // The next-page link's query string is read as well: Currentpage=1 returns to the first
        // page.
        browser.Get("/User/Info/MyGetMoney.aspx?Currentpage=1&txtPage=2");
        Assert.Contains("Nowpage\">1<", browser.Html);
    }
}
