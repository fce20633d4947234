// Stands in for the app's back end: the protocol pieces every route shares:
// the JSON options, the PascalCase {"Error":{...}} envelope, the OAuth-style 401 body, the
// x-paging-* headers, SuccessStatus, the lenient date parser and the camelCasing of posted JSON.
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace JalvoriaApi
{
    public static class Api
    {
        #region JSON

        /// <summary>
        /// camelCase out (the client's Newtonsoft reads keys ignoring case), any case in, numbers
        /// also from strings.
        /// </summary>
        public static readonly JsonSerializerOptions Json = Configure(new JsonSerializerOptions(JsonSerializerDefaults.Web));

        public static JsonSerializerOptions Configure(JsonSerializerOptions options)
        {
            options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
            options.PropertyNameCaseInsensitive = true;
            options.NumberHandling = JsonNumberHandling.AllowReadingFromString;
            options.ReadCommentHandling = JsonCommentHandling.Skip;
            options.AllowTrailingCommas = true;
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            return options;
        }

        /// <summary>
        /// Reads the request body as JSON; an empty or unreadable body (the client posts "" on
        /// some routes) gives null. Object keys are camelCased as the store keeps them.
        /// </summary>
        public static async Task<JsonNode> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body, Encoding.UTF8);
            var text = await reader.ReadToEndAsync();
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                return Camel(JsonNode.Parse(text));
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static async Task<JsonObject> BodyObject(HttpRequest request)
        {
            return await Body(request) as JsonObject ?? new JsonObject();
        }

        public static async Task<List<JsonObject>> BodyList(HttpRequest request)
        {
            var node = await Body(request);
            return node is JsonArray array ? array.OfType<JsonObject>().Select(o => o.Clone()).ToList() : new List<JsonObject>();
        }

        /// <summary>
        /// A deep copy with each object key camelCased the way Newtonsoft's camel-case resolver
        /// does it (UserId -> userId, IOSClientId -> iosClientId).
        /// </summary>
        public static JsonNode Camel(JsonNode node)
        {
            switch (node)
            {
                case JsonObject obj:
                    var copy = new JsonObject();
                    foreach (var pair in obj)
                    {
                        copy[CamelName(pair.Key)] = Camel(pair.Value);
                    }
                    return copy;
                case JsonArray array:
                    return new JsonArray(array.Select(Camel).ToArray());
                default:
                    return node?.DeepClone();
            }
        }

        public static string CamelName(string name)
        {
            if (string.IsNullOrEmpty(name) || !char.IsUpper(name[0]))
            {
                return name;
            }
            var chars = name.ToCharArray();
            for (var i = 0; i < chars.Length && char.IsUpper(chars[i]); i++)
            {
                if (i > 0 && i + 1 < chars.Length && !char.IsUpper(chars[i + 1]))
                {
                    break;
                }
                chars[i] = char.ToLowerInvariant(chars[i]);
            }
            return new string(chars);
        }

        #endregion

        #region JSON object access

        public static string Str(this JsonObject obj, string key)
        {
            if (obj == null || !obj.TryGetPropertyValue(key, out var node) || node == null)
            {
                return string.Empty;
            }
            if (node is JsonValue value && value.TryGetValue<string>(out var text))
            {
                return text;
            }
            var json = node.ToJsonString();
            return node.GetValueKind() == JsonValueKind.String ? JsonSerializer.Deserialize<string>(json) : json;
        }

        public static bool Bool(this JsonObject obj, string key)
        {
            var text = obj.Str(key);
            return text.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static int Int(this JsonObject obj, string key)
        {
            int.TryParse(obj.Str(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        public static DateTime? Date(this JsonObject obj, string key)
        {
            return ParseDate(obj.Str(key));
        }

        public static JsonObject Obj(this JsonObject obj, string key)
        {
            return obj != null && obj.TryGetPropertyValue(key, out var node) ? node as JsonObject : null;
        }

        public static JsonObject Clone(this JsonObject obj)
        {
            return (JsonObject)obj.DeepClone();
        }

        /// <summary>
        /// Copies every key of source onto target (used for updates: what is posted replaces
        /// what was stored).
        /// </summary>
        public static void Merge(this JsonObject target, JsonObject source)
        {
            foreach (var pair in source)
            {
                target[pair.Key] = pair.Value?.DeepClone();
            }
        }

        #endregion

        #region Dates

        static readonly CultureInfo[] DateCultures =
        {
            CultureInfo.InvariantCulture, CultureInfo.GetCultureInfo("en-US"), CultureInfo.GetCultureInfo("en-GB")
        };

        /// <summary>
        /// Reads a date as the client sends it: ISO-8601 from JSON and the appointment/timeline
        /// queries, or the culture-dependent DateTime.ToString() of the section filters. A date with
        /// an offset keeps its wall-clock time (the time the person picked). What cannot be read
        /// gives null.
        /// </summary>
        public static DateTime? ParseDate(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            text = text.Trim().Trim('"');
            if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var offset) && text.Contains('T'))
            {
                return text.EndsWith("Z", StringComparison.OrdinalIgnoreCase) ? offset.UtcDateTime : offset.DateTime;
            }
            foreach (var culture in DateCultures)
            {
                if (DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out var value))
                {
                    return value;
                }
            }
            return null;
        }

        public static DateTime MinDate => new DateTime(1900, 1, 1);

        public static string IsoDate(DateTime value)
        {
            return value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Answers

        /// <summary>
        /// The application error the client recognises: the outer key "Error" and the literal
        /// "ErrorDescription", both case-sensitive (RequestProvider parses it with dynamic access).
        /// </summary>
        public static IResult Error(int code, string description)
        {
            var body = new JsonObject
            {
                ["Error"] = new JsonObject { ["ErrorCode"] = code, ["ErrorDescription"] = description }
            };
            return Results.Content(body.ToJsonString(), "application/json", Encoding.UTF8, StatusCodes.Status400BadRequest);
        }

        /// <summary>
        /// The 401/403 body RequestProvider maps through its token-error switch (invalid_grant,
        /// invalid_study_id, participation_ended, ...). The description goes out as
        /// errorDescription (what TokenError reads) and error_description (OAuth); neither
        /// spelling holds the case-sensitive "ErrorDescription" of the application envelope.
        /// </summary>
        public static IResult TokenError(string error, string description, int status = StatusCodes.Status401Unauthorized)
        {
            var body = new JsonObject
            {
                ["error"] = error,
                ["errorDescription"] = description,
                ["error_description"] = description
            };
            return Results.Content(body.ToJsonString(), "application/json", Encoding.UTF8, status);
        }

        public static object Success(string message = "")
        {
            return new { success = new { message } };
        }

        public static object SuccessMessage(string message = "")
        {
            return new { message };
        }

        public static object Boolean(bool result)
        {
            return new { result };
        }

        /// <summary>
        /// One 1-based page of items, with the four x-paging-* headers the list view models read.
        /// </summary>
        public static IResult Paged<T>(HttpContext ctx, IEnumerable<T> items, int pageNo, int pageSize)
        {
            var all = items.ToList();
            pageNo = Math.Max(pageNo, 1);
            pageSize = pageSize <= 0 ? Math.Max(all.Count, 1) : pageSize;
            var pageCount = (all.Count + pageSize - 1) / pageSize;
            var headers = ctx.Response.Headers;
            headers["x-paging-totalrecordcount"] = all.Count.ToString(CultureInfo.InvariantCulture);
            headers["x-paging-pagecount"] = pageCount.ToString(CultureInfo.InvariantCulture);
            headers["x-paging-pagesize"] = pageSize.ToString(CultureInfo.InvariantCulture);
            headers["x-paging-pageno"] = pageNo.ToString(CultureInfo.InvariantCulture);
            var page = all.Skip((int)Math.Min((long)(pageNo - 1) * pageSize, int.MaxValue)).Take(pageSize).ToList();
            return Results.Json(page, Json);
        }

        public static string Query(this HttpContext ctx, string key)
        {
            return ctx.Request.Query.TryGetValue(key, out var value) ? value.ToString().Trim() : string.Empty;
        }

        public static string BaseAddress(this HttpContext ctx)
        {
            return $"{ctx.Request.Scheme}://{ctx.Request.Host}";
        }

        public static string NewId()
        {
            return Guid.NewGuid().ToString();
        }

        public static void Log(string text)
        {
            Console.WriteLine($"[JalvoriaApi] {text}");
        }

        #endregion
    }
}
