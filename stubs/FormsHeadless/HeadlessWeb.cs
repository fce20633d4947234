// Stands in for Xamarin.Forms' Android WebViewRenderer and its WebViewClient (and the app's own WebView renderer):
// loads the WebView's source over HTTP with the phone's cookies (the view's own joined to them), raising Navigating and Navigated, keeps the history
// for GoBack and Reload, shows the page's text, its first form, and its links on the screen, and answers
// EvaluateJavaScriptAsync: "submitWebViewForm();" posts the form and gives back the reply; a call of a function the page's
// script declares (function name(...)), also as the app calls it in the page's Angular zone (window.x.zone.run(() => {window.x.name(...);})), posts the form with script=name and argument=its argument, shows the page that
// comes back and gives the value its <meta name="script-result"> holds (else the reply).
// Tapping a file input asks the renderer's file chooser (HeadlessPlatform.ShowFileChooser) for the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Xamarin.Forms;

namespace FormsHeadless
{
    internal static class HeadlessWeb
    {
        /// <summary>A form field as the person filled it (a file field's value is a local file's path).</summary>
        private sealed class Field
        {
            public string Kind;
            public string Name;
            public string Label;
            public string Value;
            public bool Checked;
            public bool Shown;
            public int Selected = -1;
            public readonly List<(string Value, string Text)> Options = new List<(string, string)>();
        }

        private sealed class Page
        {
            public string Key;
            public WebViewSource Source;
            public Uri Url;
            public string Note;
            public string Words;
            public bool Loading;
            public Uri Action;
            public bool Get;
            public bool Multipart;
            public readonly List<Field> Fields = new List<Field>();
            public readonly List<(string Text, Uri Href)> Links = new List<(string, Uri)>();
            public readonly List<Uri> History = new List<Uri>();
            public readonly HashSet<string> Functions = new HashSet<string>();
        }

        /// <summary>The phone's one cookie store (Android's CookieManager): each WebView's own cookies join it before a request.
        /// As Android's, it is kept between the app's starts: in cookies.json in the phone's folder ($JALVORIA_SETTINGS_DIR).</summary>
        private static readonly CookieContainer Jar = LoadCookies();

        private static string CookieFile => Path.Combine(HeadlessPlatform.PhoneFolder, "cookies.json");

        private static CookieContainer LoadCookies()
        {
            var jar = new CookieContainer();
            foreach (var c in File.Exists(CookieFile) ? System.Text.Json.JsonSerializer.Deserialize<string[][]>(File.ReadAllText(CookieFile)) : new string[0][])
            {
                jar.Add(new Cookie(c[0], c[1], c[2], c[3]) { Expires = DateTime.Parse(c[4], null, System.Globalization.DateTimeStyles.RoundtripKind) });
            }
            return jar;
        }

        private static void SaveCookies()
        {
            lock (Jar)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(CookieFile));
                File.WriteAllText(CookieFile, System.Text.Json.JsonSerializer.Serialize(Jar.GetAllCookies().Where(c => !c.Expired)
                    .Select(c => new[] { c.Name, c.Value, c.Path, c.Domain, c.Expires.ToString("o") })));
            }
        }

        private static readonly ConditionalWeakTable<WebView, Page> Pages = new ConditionalWeakTable<WebView, Page>();

        internal static readonly HttpClient Http = new HttpClient(new SocketsHttpHandler { AllowAutoRedirect = false, UseCookies = false });

        static HeadlessWeb()
        {
            // Parse a form's fields as its children, as a browser does.
            HtmlNode.ElementsFlags.Remove("form");
        }

        /// <summary>Sends a mapped host's requests to its local base address (HeadlessPlatform.HostMap).</summary>
        internal static Uri MapUri(Uri uri)
        {
            var map = HeadlessPlatform.HostMap;
            var target = map.TryGetValue(uri.Host, out var exact) ? exact
                : map.Where(e => e.Key.StartsWith("*.") && uri.Host.EndsWith(e.Key.Substring(1), StringComparison.OrdinalIgnoreCase)).Select(e => e.Value).FirstOrDefault();
            return target == null ? uri : new UriBuilder(uri) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
        }

        #region Screen

        /// <summary>Hooks a WebView at first sight as its renderer would; in a frame, loads a new source; with a
        /// walker, shows the address, the page's text, the form's fields and buttons, and the links.</summary>
        public static void Show(WebView web, Walker walker, bool frame)
        {
            if (!Pages.TryGetValue(web, out var page))
            {
                Pages.Add(web, page = new Page());
                Hook(web, page);
            }
            var html = web.Source as HtmlWebViewSource;
            string key = web.Source is UrlWebViewSource url ? url.Url : html != null ? html.BaseUrl + "\n" + html.Html : null;
            // A new source object loads again, even for the same address (as the renderer's OnSourceChanged does).
            if (frame && (key != page.Key || !ReferenceEquals(web.Source, page.Source)))
            {
                (page.Key, page.Source) = (key, web.Source);
                if (html != null)
                {
                    var address = Uri.TryCreate(html.BaseUrl, UriKind.Absolute, out var baseUrl) ? baseUrl : new Uri("about:blank");
                    if (Navigating(web, address, WebNavigationEvent.NewPage))
                    {
                        Loaded(web, page, address, html.Html ?? "", "", WebNavigationEvent.NewPage);
                    }
                }
                else if (Uri.TryCreate(key, UriKind.Absolute, out var address))
                {
                    SourceLoads.AddOrUpdate(web, address);
                    HeadlessPlatform.Track(Navigate(web, page, address, HttpMethod.Get, null, WebNavigationEvent.NewPage));
                }
            }
            if (walker == null)
            {
                return;
            }
            walker.Line($"web: {page.Url?.ToString() ?? "(blank)"}{(page.Loading ? " (loading)" : "")}{page.Note}");
            if (!string.IsNullOrEmpty(page.Words))
            {
                walker.Line("web text: " + (page.Words.Length > 400 ? page.Words.Substring(0, 400) + "..." : page.Words));
            }
            foreach (var field in page.Fields.Where(f => f.Shown))
            {
                if (field.Kind == "checkbox")
                {
                    walker.Add($"web checkbox \"{field.Label}\": {(field.Checked ? "on" : "off")}", new Item { Toggle = () => field.Checked = !field.Checked });
                }
                else if (field.Kind == "select" || field.Kind == "radio")
                {
                    string choices = string.Join(", ", field.Options.Select((o, i) => $"{i}: {o.Text}"));
                    walker.Add($"web choice \"{field.Label}\": {(field.Selected >= 0 ? field.Options[field.Selected].Text : "")} [{choices}]", new Item
                    {
                        Pick = i => i >= 0 && i < field.Options.Count && Set(() => field.Selected = i)
                    });
                }
                else if (field.Kind == "submit")
                {
                    walker.Add($"web button: {field.Label}", new Item { Tap = () => HeadlessPlatform.Track(Submit(web, page, field)) });
                }
                else
                {
                    string value = field.Kind == "password" ? new string('*', field.Value.Length) : field.Value;
                    walker.Add($"web {(field.Kind == "file" ? "file" : "field")} \"{field.Label}\": {value}", new Item
                    {
                        Type = text => field.Value = text,
                        Date = text => Set(() => field.Value = text),
                        Tap = field.Kind == "file" ? () => HeadlessPlatform.ShowFileChooser?.Invoke(web, path => field.Value = path ?? "") : (Action)null,
                    });
                }
            }
            foreach (var (text, href) in page.Links)
            {
                walker.Add($"web link: {text}", new Item { Tap = () => HeadlessPlatform.Track(Navigate(web, page, href, HttpMethod.Get, null, WebNavigationEvent.NewPage)) });
            }
        }

        private static bool Set(Action set)
        {
            set();
            return true;
        }

        /// <summary>The renderer's part: answers script, back and reload requests, and fills the delegate
        /// properties a custom WebView expects its renderer to set (EvaluateJavascript, Refresh, GoBack,
        /// CanGoBackFunction), each through the WebView's own methods.</summary>
        private static void Hook(WebView web, Page page)
        {
            web.EvaluateJavaScriptRequested += script => Evaluate(web, page, script);
            web.GoBackRequested += (sender, e) =>
            {
                if (page.History.Count > 1)
                {
                    var previous = page.History[page.History.Count - 2];
                    page.History.RemoveRange(page.History.Count - 2, 2);
                    HeadlessPlatform.Track(Navigate(web, page, previous, HttpMethod.Get, null, WebNavigationEvent.Back));
                }
            };
            web.ReloadRequested += (sender, e) =>
            {
                if (page.History.Count > 0)
                {
                    page.History.RemoveAt(page.History.Count - 1);
                    HeadlessPlatform.Track(Navigate(web, page, page.Url, HttpMethod.Get, null, WebNavigationEvent.Refresh));
                }
            };
            Fill(web, "EvaluateJavascript", new Func<string, Task<string>>(web.EvaluateJavaScriptAsync));
            Fill(web, "Refresh", new Action(web.Reload));
            Fill(web, "GoBack", new Action(web.GoBack));
            Fill(web, "CanGoBackFunction", new Func<bool>(() => web.CanGoBack));
        }

        private static void Fill(WebView web, string name, Delegate value)
        {
            var property = Property(web, name, value.GetType());
            if (property != null && property.CanWrite && property.GetValue(web) == null)
            {
                property.SetValue(web, value);
            }
        }

        /// <summary>The most derived public property of that name and type (a subclass may hide WebView's own).</summary>
        private static PropertyInfo Property(WebView web, string name, Type type)
        {
            return web.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.Name == name && p.PropertyType == type)
                .OrderByDescending(p => Depth(p.DeclaringType)).FirstOrDefault();
        }

        private static int Depth(Type type) => type == null ? 0 : 1 + Depth(type.BaseType);

        #endregion

        #region Navigation

        /// <summary>Loads an address as the WebView: Navigating for each hop (the app may cancel), the reply
        /// shown and added to the history, then Navigated (Failure when no reply came).</summary>
        private static async Task Navigate(WebView web, Page page, Uri address, HttpMethod method, HttpContent content, WebNavigationEvent navigationEvent)
        {
            page.Loading = true;
            try
            {
                var reply = await Fetch(web, page, address, method, content, navigationEvent);
                if (reply.Url != null)
                {
                    page.History.Add(reply.Url);
                    ((IWebViewController)web).CanGoBack = page.History.Count > 1;
                    Loaded(web, page, reply.Url, reply.Body ?? "", reply.Body == null ? " (failed)" : reply.Status == 200 ? "" : $" (HTTP {reply.Status})", navigationEvent);
                }
            }
            finally
            {
                page.Loading = false;
            }
        }

        private static void Loaded(WebView web, Page page, Uri address, string html, string note, WebNavigationEvent navigationEvent)
        {
            (page.Url, page.Note) = (address, note);
            Parse(page, address, html);
            var args = new WebNavigatedEventArgs(navigationEvent, new UrlWebViewSource { Url = address.ToString() }, address.ToString(),
                note == " (failed)" ? WebNavigationResult.Failure : WebNavigationResult.Success);
            web.SendNavigated(args);
            Call(web, "NewNavigated", args);
        }

        /// <summary>Requests the address and follows redirects (a Navigating for each when navigationEvent is
        /// given; with redirectsOnly, for the redirects only, as Android hands a script's form post itself to no WebViewClient), sending and keeping the cookies of the address as the app knows it (before mapping) in the phone's store.
        /// Url is null when the app canceled; Body is null when no reply came.</summary>
        private static async Task<(Uri Url, int Status, string Body)> Fetch(WebView web, Page page, Uri address, HttpMethod method, HttpContent content, WebNavigationEvent? navigationEvent, bool redirectsOnly = false)
        {
            if (Property(web, "Cookies", typeof(CookieContainer))?.GetValue(web) is CookieContainer own)
            {
                Jar.Add(own.GetAllCookies());
                SaveCookies();
            }
            var cookies = Jar;
            for (int hop = 0; hop < 10; hop++)
            {
                if (navigationEvent != null && (!redirectsOnly || hop > 0) && !Navigating(web, address, navigationEvent.Value))
                {
                    return (null, 0, null);
                }
                var request = new HttpRequestMessage(method, MapUri(address)) { Content = content };
                if (cookies.GetCookieHeader(address) is string cookieHeader && cookieHeader.Length > 0)
                {
                    request.Headers.Add("Cookie", cookieHeader);
                }
                try
                {
                    using (var response = await Http.SendAsync(request))
                    {
                        if (response.Headers.TryGetValues("Set-Cookie", out var values))
                        {
                            foreach (var setCookie in values)
                            {
                                try
                                {
                                    cookies.SetCookies(address, setCookie);
                                }
                                catch (CookieException)
                                {
                                    // A browser ignores a cookie it cannot take.
                                }
                            }
                            SaveCookies();
                        }
                        int status = (int)response.StatusCode;
                        if (status < 300 || status >= 400 || response.Headers.Location == null)
                        {
                            return (address, status, await response.Content.ReadAsStringAsync());
                        }
                        // A redirect to the mapped address stays under the name the app knows.
                        var mapped = MapUri(address);
                        var next = new Uri(mapped, response.Headers.Location);
                        address = next.Authority == mapped.Authority ? new UriBuilder(next) { Scheme = address.Scheme, Host = address.Host, Port = address.Port }.Uri : next;
                        (method, content) = (HttpMethod.Get, null);
                    }
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException)
                {
                    Console.Error.WriteLine($"[FormsHeadless] web: {address}: {ex.Message}");
                    return (address, 0, null);
                }
            }
            return (address, 0, null);
        }

        /// <summary>The WebViews whose Source is being loaded: the app's renderer, as Android's WebViewClient, hands only
        /// the navigations that the page starts (links, redirects, posts) to CustomWebView.NewNavigating.</summary>
        private static readonly ConditionalWeakTable<WebView, Uri> SourceLoads = new ConditionalWeakTable<WebView, Uri>();

        private static bool Navigating(WebView web, Uri address, WebNavigationEvent navigationEvent)
        {
            var args = new WebNavigatingEventArgs(navigationEvent, new UrlWebViewSource { Url = address.ToString() }, address.ToString());
            web.SendNavigating(args);
            if (!(SourceLoads.TryGetValue(web, out var source) && SourceLoads.Remove(web) && source == address))
            {
                Call(web, "NewNavigating", args);
            }
            return !args.Cancel;
        }

        /// <summary>A custom WebView's own handler that its renderer called (CustomWebView.NewNavigating/NewNavigated).</summary>
        private static void Call(WebView web, string name, EventArgs args)
        {
            web.GetType().GetMethod(name, new[] { typeof(object), args.GetType() })?.Invoke(web, new object[] { web, args });
        }

        #endregion

        #region Form

        private static void Parse(Page page, Uri address, string html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html);
            var root = document.DocumentNode;
            var words = (root.SelectSingleNode("//body") ?? root).DescendantsAndSelf().OfType<HtmlTextNode>()
                .Where(t => !t.Ancestors().Any(a => new[] { "form", "script", "style", "a", "title" }.Contains(a.Name)));
            page.Words = Text(string.Join(" ", words.Select(t => t.Text)));
            page.Fields.Clear();
            page.Links.Clear();
            page.Functions.Clear();
            foreach (var script in root.SelectNodes("//script") ?? Enumerable.Empty<HtmlNode>())
            {
                page.Functions.UnionWith(Regex.Matches(script.InnerText, @"function\s+(\w+)\s*\(").Select(m => m.Groups[1].Value));
            }
            var form = root.SelectSingleNode("//form");
            if (form != null)
            {
                string action = WebUtility.HtmlDecode(form.GetAttributeValue("action", ""));
                page.Action = Uri.TryCreate(address, action, out var target) ? target : address;
                page.Get = form.GetAttributeValue("method", "get").Equals("get", StringComparison.OrdinalIgnoreCase);
                page.Multipart = form.GetAttributeValue("enctype", "").Contains("multipart");
                var labels = (root.SelectNodes("//label[@for]") ?? Enumerable.Empty<HtmlNode>()).GroupBy(l => l.GetAttributeValue("for", ""))
                    .ToDictionary(g => g.Key, g => Text(g.First().InnerText));
                foreach (var node in form.SelectNodes(".//input|.//select|.//textarea|.//button") ?? Enumerable.Empty<HtmlNode>())
                {
                    AddField(page, node, labels);
                }
                page.Multipart |= page.Fields.Any(f => f.Kind == "file");
            }
            foreach (var link in root.SelectNodes("//a[@href]") ?? Enumerable.Empty<HtmlNode>())
            {
                string href = WebUtility.HtmlDecode(link.GetAttributeValue("href", ""));
                if (!href.StartsWith("#") && !href.StartsWith("javascript:") && Uri.TryCreate(address, href, out var target))
                {
                    page.Links.Add((Text(link.InnerText), target));
                }
            }
        }

        private static void AddField(Page page, HtmlNode node, Dictionary<string, string> labels)
        {
            string type = node.Name == "input" ? node.GetAttributeValue("type", "text").ToLowerInvariant()
                : node.Name == "button" ? node.GetAttributeValue("type", "submit").ToLowerInvariant() : node.Name;
            if (node.Attributes.Contains("disabled") || type == "button" || type == "reset")
            {
                return;
            }
            string name = node.GetAttributeValue("name", null);
            string value = WebUtility.HtmlDecode(node.GetAttributeValue("value", null) ?? (type == "checkbox" || type == "radio" ? "on" : ""));
            string label = (labels.TryGetValue(node.GetAttributeValue("id", ""), out var forLabel) ? forLabel : null)
                ?? (node.ParentNode?.Name == "label" ? Text(node.ParentNode.InnerText) : null)
                ?? (type == "radio" ? value : node.GetAttributeValue("placeholder", null) ?? name ?? "");
            bool shown = type != "hidden" && !node.Attributes.Contains("hidden") && !Regex.IsMatch(node.GetAttributeValue("style", ""), @"display\s*:\s*none");
            var field = type == "radio" ? page.Fields.FirstOrDefault(f => f.Kind == "radio" && f.Name == name) : null;
            if (field == null)
            {
                field = new Field { Kind = type, Name = name, Label = type == "radio" ? name : label, Value = value, Shown = shown, Checked = node.Attributes.Contains("checked") };
                page.Fields.Add(field);
            }
            switch (type)
            {
                case "radio":
                    field.Options.Add((value, label));
                    field.Selected = node.Attributes.Contains("checked") ? field.Options.Count - 1 : field.Selected;
                    break;
                case "select":
                    foreach (var option in node.SelectNodes(".//option") ?? Enumerable.Empty<HtmlNode>())
                    {
                        field.Options.Add((WebUtility.HtmlDecode(option.GetAttributeValue("value", null) ?? option.InnerText), Text(option.InnerText)));
                        field.Selected = option.Attributes.Contains("selected") || field.Selected < 0 ? field.Options.Count - 1 : field.Selected;
                    }
                    break;
                case "textarea":
                    field.Value = WebUtility.HtmlDecode(node.InnerText);
                    break;
                case "submit":
                case "image":
                    field.Kind = "submit";
                    field.Label = node.Name == "button" ? Text(node.InnerText) : value.Length > 0 ? value : "Submit";
                    break;
                case "file":
                    field.Value = "";
                    break;
            }
        }

        /// <summary>The name/value pairs a browser submits for the form (with the submit button used, if any).</summary>
        private static List<(string Name, string Value, bool File)> Pairs(Page page, Field button)
        {
            return page.Fields.Where(f => !string.IsNullOrEmpty(f.Name))
                .Where(f => f.Kind == "checkbox" ? f.Checked : f.Kind == "radio" || f.Kind == "select" ? f.Selected >= 0 : f.Kind != "submit" || f == button)
                .Select(f => (f.Name, f.Kind == "radio" || f.Kind == "select" ? f.Options[f.Selected].Value : f.Value ?? "", f.Kind == "file"))
                .ToList();
        }

        private static HttpContent Body(Page page, Field button)
        {
            var pairs = Pairs(page, button);
            if (!page.Multipart)
            {
                return new FormUrlEncodedContent(pairs.Select(p => new KeyValuePair<string, string>(p.Name, p.Value)));
            }
            var multipart = new MultipartFormDataContent();
            foreach (var (name, value, file) in pairs)
            {
                if (!file)
                {
                    multipart.Add(new StringContent(value), Quoted(name));
                    continue;
                }
                var content = new ByteArrayContent(value.Length > 0 ? File.ReadAllBytes(value) : Array.Empty<byte>());
                content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                multipart.Add(content, Quoted(name), Quoted(Path.GetFileName(value)));
            }
            return multipart;
        }

        /// <summary>Tapping one of the form's submit buttons: the browser sends the form and shows the reply.</summary>
        private static Task Submit(WebView web, Page page, Field button)
        {
            if (!page.Get)
            {
                return Navigate(web, page, page.Action, HttpMethod.Post, Body(page, button), WebNavigationEvent.NewPage);
            }
            string query = string.Join("&", Pairs(page, button).Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(p.Value)));
            return Navigate(web, page, new UriBuilder(page.Action) { Query = query }.Uri, HttpMethod.Get, null, WebNavigationEvent.NewPage);
        }

        /// <summary>The page's script: submitWebViewForm() posts the form to its action (following redirects) and
        /// gives the reply's body; a reply holding a form (the form again with its errors) is shown in its place.
        /// A function the page declares runs on the website (see the top); any other script gives an empty string.</summary>
        private static async Task<string> Evaluate(WebView web, Page page, string script)
        {
            var call = Regex.Match(script ?? "", @"^\s*(?:window\.\w+\.zone\.run\(\(\) => \{\s*window\.\w+\.)?(\w+)\((.*?)\);?(?:\s*\}\);?)?\s*$", RegexOptions.Singleline);
            if (call.Success && page.Functions.Contains(call.Groups[1].Value) && page.Action != null)
            {
                var argument = call.Groups[2].Value.Trim().Trim('\'', '"').Replace("\\'", "'").Replace("\\\\", "\\");
                var pairs = Pairs(page, null).Select(p => new KeyValuePair<string, string>(p.Name, p.Value))
                    .Append(new KeyValuePair<string, string>("script", call.Groups[1].Value)).Append(new KeyValuePair<string, string>("argument", argument));
                var answer = (await Fetch(web, page, page.Action, HttpMethod.Post, new FormUrlEncodedContent(pairs), null)).Body ?? "";
                if (!answer.Contains("<html", StringComparison.OrdinalIgnoreCase))
                {
                    return answer;
                }
                Parse(page, page.Url, answer);
                var document = new HtmlDocument();
                document.LoadHtml(answer);
                return document.DocumentNode.SelectSingleNode("//meta[@name='script-result']")?.GetAttributeValue("content", answer) ?? answer;
            }
            if (script?.Contains("submitWebViewForm(") != true || page.Action == null)
            {
                return "";
            }
            var reply = (await Fetch(web, page, page.Action, HttpMethod.Post, Body(page, null), WebNavigationEvent.NewPage, true)).Body ?? "";
            if (reply.Contains("<form", StringComparison.OrdinalIgnoreCase))
            {
                Parse(page, page.Url, reply);
            }
            return reply;
        }

        private static string Quoted(string text) => "\"" + text.Replace("\"", "%22") + "\"";

        private static string Text(string html) => Regex.Replace(WebUtility.HtmlDecode(html ?? ""), @"\s+", " ").Trim();

        #endregion
    }
}
