using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace EvreTix.Tests;

/// <summary>
/// Does what a browser does with a Web Forms page: GET it, post its form back with all its fields, keeping cookies.
/// </summary>
public class Browser
{
    readonly HttpClient http;
    public string Html = "";
    public string Url = "";

    public Browser(string site)
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new System.Uri(site) };
    }

    public string Get(string url) => Take(http.GetAsync(url).Result);

    /// <summary>Posts the form back as a click on button; fields set or override the form's values
    /// (an AutoPostBack control: button null and ("__EVENTTARGET", its name)).</summary>
    public string Post(string button, params (string Name, string Value)[] fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, @"<input\b[^>]*>"))
        {
            string Attr(string name) => WebUtility.HtmlDecode(Regex.Match(input.Value, $@"\b{name}=""([^""]*)""").Groups[1].Value);
            string type = Attr("type");
            if (type is "submit" or "button" or "image" || (type is "radio" or "checkbox" && !input.Value.Contains("checked"))) continue;
            form[Attr("name")] = Attr("value");
        }
        foreach (Match select in Regex.Matches(Html, @"<select\b[^>]*name=""([^""]+)""[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            Match selected = Regex.Match(select.Groups[2].Value, @"<option selected=""selected"" value=""([^""]*)""");
            form[select.Groups[1].Value] = selected.Groups[1].Value;
        }
        if (button != null) form[button] = "x";
        foreach (var (name, value) in fields) form[name] = value;
        string action = WebUtility.HtmlDecode(Regex.Match(Html, @"<form\b[^>]*action=""([^""]*)""").Groups[1].Value);
        return Take(http.PostAsync(new System.Uri(new System.Uri(Url), action), new FormUrlEncodedContent(form)).Result);
    }

    string Take(HttpResponseMessage response)
    {
        Url = response.RequestMessage.RequestUri.ToString();
        return Html = response.Content.ReadAsStringAsync().Result;
    }
}
