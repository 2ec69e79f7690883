/*
 * Runs one isolated copy of the web site for a test collection. The constructor copies the site
 * sources into a temporary folder, picks a free port, runs start.sh and polls the login page until
 * it answers. Tests then seed data through Sql and AddUser, which call the sqlite3 command line on
 * that copy's database, and drive pages through the Browser that Login returns. Dispose kills the
 * process tree and deletes the copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace EvreTix.Tests;

/// <summary>
/// Starts the site through start.sh on a copy of src/EvreTix/WebSite with its own fresh database and a free port.
/// </summary>
public sealed class Site : IDisposable
{
    public const string Password = "pass";
    public const string PayPassword = "pay";
    public readonly string Root;
    public readonly string Url;
    readonly Process process;

    public Site()
    {
        // Walks up from the test output folder until it reaches a folder that holds start.sh,
        // which is then used as the repository root.
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "start.sh"))) repo = Path.GetDirectoryName(repo);
        Root = Directory.CreateTempSubdirectory("evretix-").FullName;
        string source = Path.Combine(repo, "src", "EvreTix", "WebSite");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(source, file);
            // Paths starting with bin and any .db file are not copied.
            if (relative.StartsWith("bin") || relative.EndsWith(".db")) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Root, relative)));
            File.Copy(file, Path.Combine(Root, relative));
        }
        // Binding port 0 makes the OS choose a free port; the port number is read and the listener
        // stopped so the site can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "http://127.0.0.1:" + port;
        process = Process.Start(new ProcessStartInfo("bash", new[] { Path.Combine(repo, "start.sh"), port.ToString(), Root }));
        using var http = new HttpClient();
        // Polls every 500 ms for up to 240 tries, about two minutes. A refused connection surfaces
        // as an AggregateException from .Result and only means the site is not listening yet.
        for (int i = 0; i < 240; i++)
        {
            try { if (http.GetAsync(Url + "/User/Login.aspx").Result.IsSuccessStatusCode) return; } catch (AggregateException) { }
            Thread.Sleep(500);
        }
        throw new Exception("the site did not start");
    }

    /// <summary>Runs SQL on the site's database and gives what sqlite3 prints.</summary>
    public string Sql(string sql)
    {
        // sqlite3 prints rows on separate lines with columns joined by |. The trailing newline is
        // trimmed so that a single value compares directly.
        var info = new ProcessStartInfo("sqlite3", new[] { Path.Combine(Root, "App_Data", "EvreTix.db"), sql }) { RedirectStandardOutput = true };
        using Process p = Process.Start(info);
        string output = p.StandardOutput.ReadToEnd().Trim();
        p.WaitForExit();
        return output;
    }

    /// <summary>Adds a member whose password is Password and pay password PayPassword; set is extra "Column=value, ..." SQL.</summary>
    public int AddUser(string name, string set = "")
    {
        // Both passwords are stored as the lowercase hex MD5 of their plain text, while Login
        // posts the plain Password.
        Sql($"insert into ZL_User(UserName, UserPwd, Email, PayPassWord) values('{name}', '{Md5(Password)}', '{name}@mail.cn', '{Md5(PayPassword)}')");
        // set is pasted into the SQL as it stands, so callers pass column assignments such as
        // GroupID=3 or Status=1.
        if (set != "") Sql($"update ZL_User set {set} where UserName='{name}'");
        return int.Parse(Sql($"select UserID from ZL_User where UserName='{name}'"));
    }

    public Browser Login(string name)
    {
        var browser = new Browser(Url);
        browser.Get("/User/Login.aspx");
        browser.Post("EBtnSubmit", ("TxtUserName", name), ("TxtPassword", Password));
        return browser;
    }

    static string Md5(string s) => Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s)));

    public void Dispose()
    {
        // Kill(true) ends the whole process tree started under bash, and the wait finishes before
        // the copy is deleted.
        process.Kill(true);
        process.WaitForExit();
        Directory.Delete(Root, true);
    }
}

/// <summary>
/// xUnit creates one Site for this collection and shares it with every test class marked
/// [Collection("site")], so database rows persist from test to test.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
