// Test client: GETs pages, posts forms back with their hidden fields and the pressed button, follows redirects and keeps cookies.
using System.Net;
using System.Text.RegularExpressions;

namespace priraLio.Tests;

public sealed class Browser
{
    private readonly HttpClient client;
    private readonly string baseUrl;

    /// <summary>A browser; with a user agent of one that runs script, pages come with their validators' script.</summary>
    public Browser(string baseUrl, string userAgent = null)
    {
        this.baseUrl = baseUrl;
        client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
        { Timeout = TimeSpan.FromSeconds(120) };
        if (userAgent != null) client.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
    }

    public Page Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, Absolute(url, baseUrl + "/")));

    /// <summary>Posts the fields, as multipart/form-data when a file goes with them.</summary>
    public Page Post(string url, IEnumerable<KeyValuePair<string, string>> fields, (string Field, string FileName, byte[] Content)? file = null, string referer = null)
    {
        HttpContent content = new FormUrlEncodedContent(fields);
        if (file is var (field, fileName, bytes))
        {
            var multipart = new MultipartFormDataContent();
            foreach (var f in fields) multipart.Add(new StringContent(f.Value), f.Key);
            var part = new ByteArrayContent(bytes);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");   // a browser types every file part
            multipart.Add(part, field, fileName);
            content = multipart;
        }
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        if (referer != null) request.Headers.Referrer = new Uri(referer);   // a browser's form post names the page it came from
        return Send(request);
    }

    /// <summary>Sends the request and follows redirects (keeping its Referer, as a browser does), recording every address passed on the way.</summary>
    private Page Send(HttpRequestMessage request)
    {
        var redirects = new List<string>();
        while (true)
        {
            var response = client.Send(request);
            string body = response.Content.ReadAsStringAsync().Result;
            if ((int)response.StatusCode is >= 300 and < 400 && response.Headers.Location != null && redirects.Count < 10)
            {
                string next = Absolute(response.Headers.Location.OriginalString, request.RequestUri.ToString());
                redirects.Add(new Uri(next).PathAndQuery);
                var referrer = request.Headers.Referrer;
                request = new HttpRequestMessage(HttpMethod.Get, next);
                request.Headers.Referrer = referrer;
                continue;
            }
            return new Page(this, request.RequestUri.ToString(), (int)response.StatusCode, body, redirects);
        }
    }

    private static string Absolute(string url, string from) => new Uri(new Uri(from), url).ToString();
}

public sealed class Page
{
    private readonly Browser browser;
    public string Url { get; }
    public int Status { get; }
    public string Html { get; }
    public List<string> Redirects { get; }
    public string Path => new Uri(Url).AbsolutePath;

    public Page(Browser browser, string url, int status, string html, List<string> redirects)
    {
        this.browser = browser; Url = url; Status = status; Html = html; Redirects = redirects;
    }

    /// <summary>The text of the element whose id ends with the given control ID, or whose class is the given name.</summary>
    public string Text(string id)
    {
        var m = Regex.Match(Html, $"<(\\w+)[^>]*\\b(?:id=\"(?:[\\w]+_)?|class=\"){Regex.Escape(id)}\"[^>]*>(.*?)</\\1>", RegexOptions.Singleline);
        return m.Success ? WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]+>", "")).Trim() : null;
    }

    /// <summary>
    /// Posts the page's form back: every field as the page holds it, the given fields changed (by control ID or
    /// full name), and the pressed button's name and value.
    /// </summary>
    public Page Submit(string button, params (string Field, string Value)[] changes) => Submit(button, null, changes);

    /// <summary>Posts the form back as Submit does, with a file in the given file-upload field.</summary>
    public Page Upload(string button, string fileField, string fileName, byte[] content, params (string Field, string Value)[] changes) =>
        Submit(button, (fileField, fileName, content), changes);

    private Page Submit(string button, (string Field, string FileName, byte[] Content)? file, (string Field, string Value)[] changes)
    {
        var fields = new List<KeyValuePair<string, string>>();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = input.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
            if (name == null || type is "submit" or "button" or "image" or "file") continue;
            if (type is "checkbox" or "radio" && !tag.Contains("checked")) continue;
            fields.Add(new(name, Attr(tag, "value") ?? (type is "checkbox" or "radio" ? "on" : "")));
        }
        foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            fields.Add(new(WebUtility.HtmlDecode(area.Groups[1].Value), WebUtility.HtmlDecode(Regex.Replace(area.Groups[2].Value, "^\r?\n", ""))));
        foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            if (!option.Success) option = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            if (option.Success) fields.Add(new(WebUtility.HtmlDecode(select.Groups[1].Value), WebUtility.HtmlDecode(option.Groups[1].Value + option.Groups[2].Value)));
        }
        foreach (var (field, value) in changes)
        {
            string name = FullName(field);
            fields.RemoveAll(f => f.Key == name);
            fields.Add(new(name, value));
        }
        string buttonName = FullName(button);
        var buttonTag = Regex.Match(Html, $"<input[^>]*name=\"{Regex.Escape(buttonName)}\"[^>]*>");
        fields.Add(new(buttonName, buttonTag.Success ? Attr(buttonTag.Value, "value") ?? "" : ""));
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        if (file is var (fileField, fileName, bytes)) file = (FullName(fileField), fileName, bytes);
        return browser.Post(new Uri(new Uri(Url), action).ToString(), fields, file, Url);
    }

    /// <summary>The full form name of a control given by its ID (for example ctl00$MainContent$txtLoginName).</summary>
    private string FullName(string id)
    {
        if (id.Contains('$')) return id;
        var m = Regex.Match(Html, $"name=\"((?:[\\w]+\\$)*{Regex.Escape(id)})\"");
        return m.Success ? m.Groups[1].Value : id;
    }

    private static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, $"\\b{name}=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }
}
