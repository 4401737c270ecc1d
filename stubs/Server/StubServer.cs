// Stand-in for the product's backend and upload service, written for this project from the client's requests: the listener and the routes.
// Backend: MyGlobal.API_RootUrl (.../api/material/client/v1) and API_RootUrl_V2 (.../v2); upload service: MyGlobal.API_UploadFileUrl ("/").
// Answers use the envelope the client reads with LitJson: {"iRet":1,"info":"...","data":{...}}; a refusal has iRet 0 and an info message.
// Routes go by path only, whatever the Host header (the project may map diy.meldelix.example and upload.qiniup.com to this port).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;

public partial class StubServer
{
    const string V1 = "/api/material/client/v1";
    const string V2 = "/api/material/client/v2";
    const string VoiceRoot = "/api/app/v1/unity";

    readonly HttpListener m_Listener = new HttpListener();
    readonly Store m_Store;
    readonly List<Route> m_Routes = new List<Route>();
    readonly Random m_Random = new Random();
    // the upload tokens handed out (sign-in and upToken); the upload service takes no other
    readonly HashSet<string> m_UpTokens = new HashSet<string>();
    Thread m_Thread;
    volatile bool m_Stopping;

    public int Port { get; private set; }
    public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }
    public string StoreDir { get { return m_Store.Root; } }
    // print one line per request on standard output
    public bool Verbose { get; set; }

    StubServer(int port, string storeDir)
    {
        Port = port;
        m_Store = new Store(storeDir);

        AddRoute(V1, "POST", "authorization", Login);
        AddRoute(V1, "GET", "upToken", UpToken);
        AddRoute(V1, "GET", "original/material/category", delegate (Request r, int id) { return Categories(r, "rawthing"); });
        AddRoute(V1, "GET", "material/category", delegate (Request r, int id) { return Categories(r, "thing"); });
        AddRoute(V1, "GET", "program/category", delegate (Request r, int id) { return Categories(r, "case"); });
        AddRoute(V1, "GET", "original/material", RawThingList);
        AddRoute(V1, "GET", "material/favorite", FavouriteList);
        AddRoute(V1, "GET", "material", ThingList);
        AddRoute(V1, "POST", "material", SaveMaterial);
        AddRoute(V1, "PUT", "material/#", SaveMaterial);
        AddRoute(V1, "POST", "material/#/favorite", ToggleFavourite);
        AddRoute(V1, "GET", "hall", HallList);
        AddRoute(V1, "GET", "house/resource", delegate (Request r, int id) { return NamedList(r, "houseresources"); });
        AddRoute(V1, "GET", "common/resource", delegate (Request r, int id) { return NamedList(r, "common"); });
        AddRoute(V1, "GET", "program", CaseList);
        AddRoute(V1, "GET", "program/#/qrcode", QrCode);
        AddRoute(V1, "POST", "program/#/share", Share);
        AddRoute(V1, "POST", "phone/code", SendCode);
        AddRoute(V1, "POST", "phone/code/check", CheckCode);
        AddRoute(V1, "PUT", "password/forget", SetPassword);
        AddRoute(V1, "POST", "exception/notice", ReportException);
        AddRoute(V2, "GET", "house/type", LayoutList);
        AddRoute(V2, "POST", "house/type", SaveLayout);
        AddRoute(V2, "PUT", "house/type/#", SaveLayout);
        AddRoute(V2, "GET", "house/type/mobile/#", LayoutInfo);
        AddRoute(V2, "POST", "program", SaveCase);
        AddRoute(V2, "PUT", "program/#", SaveCase);
        AddRoute(V2, "GET", "program/mobile/#", CaseInfo);
        AddRoute(V1, "GET", "vr/program", VrCaseList);
        AddRoute(V1, "GET", "vr/hotel", VrHotelList);
        // the voice guide (VoiceInfo.getVoiceInfoUrl): "/<id>" (sent with a double slash) or "?cname=<case name>"
        AddRoute(VoiceRoot, "GET", "review", Voices);
        AddRoute(VoiceRoot, "GET", "review//#", Voices);
        AddRoute(MusicRoot, "GET", "getCaseAudio.php", TriggerZones);
    }

    // port 0 picks a free loopback port
    public static StubServer Start(int port, string storeDir)
    {
        if (port < 0 || port > 65535)
        {
            throw new ArgumentOutOfRangeException("port");
        }
        if (string.IsNullOrEmpty(storeDir))
        {
            throw new ArgumentException("store folder required", "storeDir");
        }
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        StubServer server = new StubServer(port, storeDir);
        // A host prefix of 127.0.0.1 would make HttpListener refuse other Host headers (400 "Invalid host"), so the
        // prefix takes any host; Mono then listens on every address, and Serve answers loopback peers only.
        server.m_Listener.Prefixes.Add("http://*:" + port + "/");
        server.m_Listener.Start();
        server.m_Thread = new Thread(server.Loop);
        server.m_Thread.IsBackground = true;
        server.m_Thread.Name = "StubServer:" + port;
        server.m_Thread.Start();
        return server;
    }

    public void Stop()
    {
        m_Stopping = true;
        try
        {
            m_Listener.Stop();
            m_Listener.Close();
        }
        catch (Exception)
        {
        }
        if (m_Thread != null && m_Thread != Thread.CurrentThread)
        {
            m_Thread.Join(2000);
        }
    }

    void Loop()
    {
        while (!m_Stopping)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = m_Listener.GetContext();
            }
            catch (Exception)
            {
                if (m_Stopping || !m_Listener.IsListening)
                {
                    break;
                }
                continue;
            }
            ThreadPool.QueueUserWorkItem(delegate { Serve(ctx); });
        }
    }

    // ------------------------------------------------------------------ request, reply, routes

    class Request
    {
        public string Method;
        public string RawUrl;
        public string Path;
        public string Host;
        public string Auth;       // the token of "Authorization: Bearer <token>"
        public Dictionary<string, string> Args = new Dictionary<string, string>();
        public byte[] FileData;
        public string FileName;
        public JObject User;      // null for a guest (no token, or a token no user has)

        public string UserName { get { return User == null ? string.Empty : Store.Str(User["name"]); } }
        public bool Has(string key) { return Args.ContainsKey(key); }
        public string Arg(string key)
        {
            string value;
            return Args.TryGetValue(key, out value) ? value.Trim() : string.Empty;
        }
        public int IntArg(string key)
        {
            int value;
            return int.TryParse(Arg(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }

    class Reply
    {
        public int Status = 200;
        public JToken Json;
        public byte[] Bytes;
        public string ContentType;
    }

    delegate Reply Handler(Request req, int id);

    class Route
    {
        public string Method;
        public string[] Segments;  // "#" stands for a numeric id
        public Handler Handler;
    }

    void AddRoute(string root, string method, string pattern, Handler handler)
    {
        Route route = new Route();
        route.Method = method;
        route.Segments = (root + "/" + pattern).Trim('/').Split('/');
        route.Handler = handler;
        m_Routes.Add(route);
    }

    void Serve(HttpListenerContext ctx)
    {
        Reply reply;
        Request req = null;
        try
        {
            if (ctx.Request.RemoteEndPoint == null || !IPAddress.IsLoopback(ctx.Request.RemoteEndPoint.Address))
            {
                reply = Fail(403, "只接受本机请求");
            }
            else
            {
                req = ReadRequest(ctx);
                reply = Dispatch(req);
            }
        }
        catch (Exception e)
        {
            reply = Fail(500, "服务器错误: " + e.Message);
        }
        try
        {
            WriteReply(ctx, reply);
        }
        catch (Exception)
        {
            // the client went away
        }
        if (Verbose)
        {
            Console.WriteLine("Server: " + ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + reply.Status);
        }
    }

    Reply Dispatch(Request req)
    {
        if (req.Path.StartsWith("/files/", StringComparison.Ordinal))
        {
            if (req.Method != "GET" && req.Method != "HEAD")
            {
                return Fail(405, "不支持的请求方法: " + req.Method + " " + req.Path);
            }
            return ServeFile(req);
        }
        if (req.Path.StartsWith("/vr/", StringComparison.Ordinal) && req.Method == "GET")
        {
            return VrZip(req.Path.Substring("/vr/".Length));
        }
        if (req.Path == "/")
        {
            if (req.Method != "POST")
            {
                return Fail(405, "上传服务只接受 POST");
            }
            lock (m_Store.Sync)
            {
                return Upload(req);
            }
        }

        string[] segments = req.Path.Trim('/').Split('/');
        bool pathKnown = false;
        foreach (Route route in m_Routes)
        {
            int id;
            if (!Match(route.Segments, segments, out id))
            {
                continue;
            }
            pathKnown = true;
            if (route.Method != req.Method)
            {
                continue;
            }
            lock (m_Store.Sync)
            {
                req.User = FindUserByToken(TokenOf(req));
                return route.Handler(req, id);
            }
        }
        if (pathKnown)
        {
            return Fail(405, "不支持的请求方法: " + req.Method + " " + req.Path);
        }
        if (req.Path.StartsWith(MusicRoot + "/", StringComparison.Ordinal) && req.Method == "GET")
        {
            return MusicFile(req.Path.Substring(MusicRoot.Length + 1));
        }
        return Fail(404, "接口不存在: " + req.Method + " " + req.Path);
    }

    static bool Match(string[] pattern, string[] segments, out int id)
    {
        id = 0;
        if (pattern.Length != segments.Length)
        {
            return false;
        }
        for (int i = 0; i < pattern.Length; i++)
        {
            if (pattern[i] == "#")
            {
                if (!int.TryParse(segments[i], NumberStyles.None, CultureInfo.InvariantCulture, out id))
                {
                    return false;
                }
            }
            else if (pattern[i] != segments[i])
            {
                return false;
            }
        }
        return true;
    }

    Request ReadRequest(HttpListenerContext ctx)
    {
        Request req = new Request();
        req.Method = ctx.Request.HttpMethod.ToUpperInvariant();
        req.RawUrl = ctx.Request.RawUrl ?? "/";
        req.Host = ctx.Request.Headers["Host"];
        if (string.IsNullOrEmpty(req.Host))
        {
            req.Host = "127.0.0.1:" + Port;
        }

        string auth = ctx.Request.Headers["Authorization"] ?? string.Empty;
        if (auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
            req.Auth = auth.Substring(7).Trim();
        }

        string target = req.RawUrl;
        if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            target = new Uri(target).PathAndQuery;
        }
        int q = target.IndexOf('?');
        if (q < 0)
        {
            // a URL whose extra info added nothing still carries the client's "&name=..." fields
            q = target.IndexOf('&');
        }
        string path = q >= 0 ? target.Substring(0, q) : target;
        path = Uri.UnescapeDataString(path);
        while (path.Length > 1 && path.EndsWith("/", StringComparison.Ordinal))
        {
            path = path.Substring(0, path.Length - 1);
        }
        req.Path = path.Length == 0 ? "/" : path;
        if (q >= 0)
        {
            ParseUrlEncoded(target.Substring(q + 1), req.Args, false);
        }

        if (ctx.Request.HasEntityBody)
        {
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                ctx.Request.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string contentType = ctx.Request.ContentType ?? string.Empty;
            if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                ParseMultipart(body, contentType, req);
            }
            else if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                ParseUrlEncoded(Encoding.UTF8.GetString(body), req.Args, true);
            }
        }
        return req;
    }

    static void ParseUrlEncoded(string text, Dictionary<string, string> args, bool overwrite)
    {
        foreach (string part in text.Split('&'))
        {
            if (part.Length == 0)
            {
                continue;
            }
            int eq = part.IndexOf('=');
            string key = Decode(eq >= 0 ? part.Substring(0, eq) : part);
            string value = eq >= 0 ? Decode(part.Substring(eq + 1)) : string.Empty;
            if (overwrite || !args.ContainsKey(key))
            {
                args[key] = value;
            }
        }
    }

    static string Decode(string s)
    {
        return Uri.UnescapeDataString(s.Replace('+', ' '));
    }

    static readonly Regex s_PartName = new Regex("(?:^|[;\\s])name=\"([^\"]*)\"", RegexOptions.IgnoreCase);
    static readonly Regex s_PartFileName = new Regex("filename=\"([^\"]*)\"", RegexOptions.IgnoreCase);

    static void ParseMultipart(byte[] body, string contentType, Request req)
    {
        int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
        if (b < 0)
        {
            return;
        }
        string boundary = contentType.Substring(b + 9);
        int semi = boundary.IndexOf(';');
        if (semi >= 0)
        {
            boundary = boundary.Substring(0, semi);
        }
        boundary = boundary.Trim().Trim('"');
        byte[] delim = Encoding.ASCII.GetBytes("--" + boundary);
        byte[] headEndMark = Encoding.ASCII.GetBytes("\r\n\r\n");

        int pos = IndexOf(body, delim, 0);
        while (pos >= 0)
        {
            pos += delim.Length;
            if (pos + 1 < body.Length && body[pos] == '-' && body[pos + 1] == '-')
            {
                break;
            }
            if (pos + 1 < body.Length && body[pos] == '\r' && body[pos + 1] == '\n')
            {
                pos += 2;
            }
            int headEnd = IndexOf(body, headEndMark, pos);
            if (headEnd < 0)
            {
                break;
            }
            string headers = Encoding.UTF8.GetString(body, pos, headEnd - pos);
            int dataStart = headEnd + 4;
            int next = IndexOf(body, delim, dataStart);
            if (next < 0)
            {
                break;
            }
            int dataEnd = next;
            if (dataEnd - 2 >= dataStart && body[dataEnd - 2] == '\r' && body[dataEnd - 1] == '\n')
            {
                dataEnd -= 2;
            }
            byte[] data = new byte[dataEnd - dataStart];
            Buffer.BlockCopy(body, dataStart, data, 0, data.Length);

            Match name = s_PartName.Match(headers);
            Match fileName = s_PartFileName.Match(headers);
            if (fileName.Success)
            {
                if (req.FileData == null || (name.Success && name.Groups[1].Value == "file"))
                {
                    req.FileData = data;
                    req.FileName = fileName.Groups[1].Value;
                }
            }
            else if (name.Success)
            {
                req.Args[name.Groups[1].Value] = Encoding.UTF8.GetString(data);
            }
            pos = next;
        }
    }

    static int IndexOf(byte[] haystack, byte[] needle, int start)
    {
        for (int i = Math.Max(0, start); i <= haystack.Length - needle.Length; i++)
        {
            int j = 0;
            while (j < needle.Length && haystack[i + j] == needle[j])
            {
                j++;
            }
            if (j == needle.Length)
            {
                return i;
            }
        }
        return -1;
    }

    static void WriteReply(HttpListenerContext ctx, Reply reply)
    {
        byte[] body = reply.Bytes ?? new UTF8Encoding(false).GetBytes(reply.Json.ToString(Formatting.None));
        ctx.Response.StatusCode = reply.Status;
        ctx.Response.ContentType = reply.ContentType ?? "application/json; charset=utf-8";
        ctx.Response.ContentLength64 = body.Length;
        if (ctx.Request.HttpMethod != "HEAD")
        {
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
        ctx.Response.Close();
    }

    static Reply Ok(JToken data, string info)
    {
        JObject root = new JObject();
        root["iRet"] = 1;
        root["info"] = info ?? string.Empty;
        root["data"] = data ?? new JObject();
        Reply reply = new Reply();
        reply.Json = root;
        return reply;
    }

    static Reply Fail(int status, string info)
    {
        JObject root = new JObject();
        root["iRet"] = 0;
        root["info"] = info;
        root["data"] = null;
        Reply reply = new Reply();
        reply.Status = status;
        reply.Json = root;
        return reply;
    }

    // ------------------------------------------------------------------ users and tokens

    static string TokenOf(Request req)
    {
        // the client sends "Authorization: Bearer <token>"; GetHttpExtraInfo may also add token=<token>
        return string.IsNullOrEmpty(req.Auth) ? req.Arg("token") : req.Auth;
    }

    JObject FindUserByToken(string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return null;
        }
        foreach (JObject user in m_Store.Users())
        {
            if (UserToken(user) == token)
            {
                return user;
            }
        }
        return null;
    }

    JObject FindUser(string account)
    {
        if (string.IsNullOrEmpty(account))
        {
            return null;
        }
        foreach (JObject user in m_Store.Users())
        {
            if (Store.Str(user["name"]) == account || (Store.Str(user["phone"]).Length > 0 && Store.Str(user["phone"]) == account))
            {
                return user;
            }
        }
        return null;
    }

    // a user's token follows from the stored name and password, so it stays valid across restarts and ends with a new password
    static string UserToken(JObject user)
    {
        return "tk" + Sha1Hex(Encoding.UTF8.GetBytes(Store.Str(user["name"]) + "\n" + Store.Str(user["password"]))).Substring(0, 30);
    }

    static string Sha1Hex(byte[] data)
    {
        using (SHA1 sha = SHA1.Create())
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte x in sha.ComputeHash(data))
            {
                sb.Append(x.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    static string Now()
    {
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    // ------------------------------------------------------------------ sign-in, tokens, password, reports

    Reply Login(Request req, int id)
    {
        string account = req.Arg("account");
        string password = req.Has("password") ? req.Args["password"] : string.Empty;
        if (account.Length == 0 || password.Length == 0)
        {
            return Fail(422, "请输入账号和密码");
        }
        JObject user = FindUser(account);
        if (user == null || Store.Str(user["password"]) != password)
        {
            return Fail(422, "账号或密码错误");
        }
        int right = Store.Int(user["public"]) == 1 ? 1 : 0;
        JObject data = new JObject();
        data["token"] = UserToken(user);
        data["user_id"] = Store.Int(user["id"]);
        data["name"] = Store.Str(user["name"]);
        data["nick"] = Store.Str(user["nick"]).Length > 0 ? Store.Str(user["nick"]) : Store.Str(user["name"]);
        data["phone"] = Store.Str(user["phone"]);
        data["public"] = right;
        data["is_public"] = right;
        data["can_edit"] = right;
        // the launcher's right to the hotels' cases
        data["hotel"] = Store.Int(user["hotel"]);
        data["uptoken"] = NewUpToken(user);
        return Ok(data, "登录成功");
    }

    string NewUpToken(JObject user)
    {
        byte[] salt = new byte[8];
        m_Random.NextBytes(salt);
        string owner = user == null ? "guest" : Store.Str(user["name"]);
        string token = "up" + Sha1Hex(Encoding.UTF8.GetBytes(owner + ":" + Convert.ToBase64String(salt) + ":" + DateTime.UtcNow.Ticks)).Substring(0, 30);
        m_UpTokens.Add(token);
        return token;
    }

    Reply UpToken(Request req, int id)
    {
        JObject data = new JObject();
        data["token"] = NewUpToken(req.User);
        data["expires"] = 3600;
        return Ok(data, string.Empty);
    }

    Reply SendCode(Request req, int id)
    {
        string phone = req.Arg("phone");
        JObject user = phone.Length > 0 ? FindUserByPhone(phone) : null;
        if (user == null)
        {
            return Fail(422, "该手机号未注册");
        }
        string code = m_Random.Next(0, 1000000).ToString("000000", CultureInfo.InvariantCulture);
        user["reset_code"] = code;
        m_Store.SaveUser(user);
        // no SMS here: the code goes to log/sms.log (and stays in the user record)
        m_Store.AppendLog("sms.log", Now() + "\tcode\t" + phone + "\t" + code);
        return Ok(new JObject(), "验证码已发送");
    }

    Reply CheckCode(Request req, int id)
    {
        JObject user = FindUserByPhone(req.Arg("phone"));
        string code = req.Arg("code");
        bool right = user != null && code.Length > 0 && Store.Str(user["reset_code"]) == code;
        JObject data = new JObject();
        data["status"] = right ? 1 : 0;
        return Ok(data, right ? "验证成功" : "验证码错误");
    }

    Reply SetPassword(Request req, int id)
    {
        JObject user = FindUserByPhone(req.Arg("phone"));
        if (user == null)
        {
            return Fail(422, "该手机号未注册");
        }
        string code = req.Arg("code");
        if (code.Length == 0 || Store.Str(user["reset_code"]) != code)
        {
            return Fail(422, "验证码错误");
        }
        string password = req.Has("password") ? req.Args["password"] : string.Empty;
        string confirm = req.Has("password_confirmation") ? req.Args["password_confirmation"] : string.Empty;
        if (password.Length == 0)
        {
            return Fail(422, "密码不能为空");
        }
        if (password != confirm)
        {
            return Fail(422, "两次输入的密码不一致");
        }
        user["password"] = password;
        user.Remove("reset_code");
        m_Store.SaveUser(user);
        return Ok(new JObject(), "密码已修改");
    }

    JObject FindUserByPhone(string phone)
    {
        if (string.IsNullOrEmpty(phone))
        {
            return null;
        }
        foreach (JObject user in m_Store.Users())
        {
            if (Store.Str(user["phone"]) == phone)
            {
                return user;
            }
        }
        return null;
    }

    Reply ReportException(Request req, int id)
    {
        m_Store.AppendLog("exception.log", Now() + "\t" + (req.User == null ? "-" : req.UserName) + "\tversion=" + req.Arg("version")
            + "\tlog=" + req.Arg("log") + "\tresource=" + req.Arg("resource"));
        return Ok(new JObject(), "提交成功");
    }

    // ------------------------------------------------------------------ upload service and files

    Reply Upload(Request req)
    {
        Reply reply = new Reply();
        JObject root = new JObject();
        reply.Json = root;
        // the upload service's answer to a missing or unknown token: HTTP 401, which the client takes as a failed upload
        if (!m_UpTokens.Contains(req.Arg("token")))
        {
            reply.Status = 401;
            root["error"] = "bad token";
            return reply;
        }
        if (req.FileData == null)
        {
            reply.Status = 400;
            root["error"] = "file is required (multipart form field \"file\")";
            return reply;
        }
        // In this stub the hash is the lowercase hex SHA-1 of the file, and a missing key becomes
        // that hex string plus the file's extension; the public upload service returns its own
        // etag form of the hash, which is a different string, and with no key it stores the file
        // under that etag with no extension.
        string hash = Sha1Hex(req.FileData);
        string key = req.Arg("key");
        if (key.StartsWith("files/", StringComparison.Ordinal))
        {
            key = key.Substring(6);
        }
        string name;
        if (key.Length > 0)
        {
            name = Store.SafeName(key);
        }
        else
        {
            // content-addressed, so a changed file gets a new URL and the client's cache name changes with it
            name = hash + SafeExtension(req.FileName);
        }
        string path = m_Store.SaveFile(name, req.FileData);
        root["path"] = path;
        root["key"] = path;
        root["hash"] = hash;
        root["fname"] = req.FileName ?? string.Empty;
        root["fsize"] = req.FileData.Length;
        return reply;
    }

    static string SafeExtension(string fileName)
    {
        string ext = string.IsNullOrEmpty(fileName) ? string.Empty : System.IO.Path.GetExtension(fileName);
        if (ext.Length < 2 || ext.Length > 10)
        {
            return string.Empty;
        }
        for (int i = 1; i < ext.Length; i++)
        {
            if (!char.IsLetterOrDigit(ext[i]))
            {
                return string.Empty;
            }
        }
        return ext.ToLowerInvariant();
    }

    Reply ServeFile(Request req)
    {
        string file = m_Store.FilePath(req.Path.Substring("/files/".Length));
        if (file == null)
        {
            return Fail(404, "文件不存在: " + req.Path);
        }
        Reply reply = new Reply();
        reply.Bytes = File.ReadAllBytes(file);
        switch (System.IO.Path.GetExtension(file).ToLowerInvariant())
        {
            case ".png": reply.ContentType = "image/png"; break;
            case ".jpg":
            case ".jpeg": reply.ContentType = "image/jpeg"; break;
            case ".xml": reply.ContentType = "text/xml; charset=utf-8"; break;
            case ".txt":
            case ".log": reply.ContentType = "text/plain; charset=utf-8"; break;
            case ".json": reply.ContentType = "application/json; charset=utf-8"; break;
            default: reply.ContentType = "application/octet-stream"; break;
        }
        return reply;
    }

    // a stored file path ("files/x.png") as the URL the client downloads; URLs stored whole pass through
    static string FileUrl(Request req, JToken value)
    {
        string path = Store.Str(value);
        if (path.Length == 0 || path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            return path;
        }
        StringBuilder sb = new StringBuilder("http://" + req.Host);
        foreach (string segment in path.TrimStart('/').Split('/'))
        {
            sb.Append('/').Append(Uri.EscapeDataString(segment));
        }
        return sb.ToString();
    }

    // a file field as the client sends it (an upload path, or a URL this server gave out) as the stored path
    static string StoredPath(string value)
    {
        value = (value ?? string.Empty).Trim();
        if (value.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            Uri uri;
            if (Uri.TryCreate(value, UriKind.Absolute, out uri) && uri.AbsolutePath.StartsWith("/files/", StringComparison.Ordinal))
            {
                return Uri.UnescapeDataString(uri.AbsolutePath.Substring(1));
            }
            return value;
        }
        int q = value.IndexOf('?');
        if (q >= 0)
        {
            value = value.Substring(0, q);
        }
        return value.TrimStart('/');
    }

    // ------------------------------------------------------------------ lists

    static JObject Page(Request req, List<JObject> items, Func<JObject, JObject> output)
    {
        int page = req.IntArg("page");
        int size = req.IntArg("page_size");
        int total = items.Count;
        int first = 0;
        int count = total;
        if (size > 0)
        {
            if (page < 1)
            {
                page = 1;
            }
            first = Math.Min(total, (page - 1) * size);
            count = Math.Min(size, total - first);
        }
        else
        {
            page = 1;
            size = total;
        }
        JArray list = new JArray();
        for (int i = first; i < first + count; i++)
        {
            list.Add(output(items[i]));
        }
        JObject data = new JObject();
        data["list"] = list;
        data["total"] = total;
        data["page"] = page;
        data["page_size"] = size;
        data["last_page"] = size > 0 ? Math.Max(1, (total + size - 1) / size) : 1;
        return data;
    }

    static List<JObject> NewestFirst(List<JObject> items)
    {
        items.Sort(delegate (JObject a, JObject b) { return Store.Int(b["id"]).CompareTo(Store.Int(a["id"])); });
        return items;
    }

    static bool NameMatches(Request req, params JToken[] names)
    {
        string want = req.Arg("name");
        if (want.Length == 0)
        {
            return true;
        }
        foreach (JToken name in names)
        {
            if (Store.Str(name).IndexOf(want, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    bool OwnMatches(Request req, JObject rec)
    {
        return req.IntArg("is_own") != 1 || (req.User != null && Store.Str(rec["owner"]) == req.UserName);
    }

    Dictionary<int, int> ParentMap(string kind)
    {
        Dictionary<int, int> parents = new Dictionary<int, int>();
        foreach (JObject cat in m_Store.All("categories/" + kind))
        {
            parents[Store.Int(cat["id"])] = Store.Int(cat["parent_id"]);
        }
        return parents;
    }

    static int ParentOf(Dictionary<int, int> parents, int cat)
    {
        int parent;
        return parents.TryGetValue(cat, out parent) ? parent : 0;
    }

    // category_id=C picks C; else parent_category_id=P picks P and its children; 0 or none picks all
    static bool CategoryMatches(Request req, Dictionary<int, int> parents, int cat)
    {
        int cid = req.IntArg("category_id");
        int pcid = req.IntArg("parent_category_id");
        if (cid > 0)
        {
            return cat == cid || ParentOf(parents, cat) == cid;
        }
        if (pcid > 0)
        {
            return cat == pcid || ParentOf(parents, cat) == pcid;
        }
        return true;
    }

    Reply Categories(Request req, string kind)
    {
        List<JObject> all = m_Store.All("categories/" + kind);
        all.Sort(delegate (JObject a, JObject b)
        {
            int c = Store.Int(a["sort"]).CompareTo(Store.Int(b["sort"]));
            return c != 0 ? c : Store.Int(a["id"]).CompareTo(Store.Int(b["id"]));
        });
        Dictionary<int, int> parents = ParentMap(kind);
        JArray list = new JArray();
        // top-level categories carry their children in "child"; deeper or orphan ones follow as entries with their parent_id
        foreach (JObject cat in all)
        {
            int parent = Store.Int(cat["parent_id"]);
            if (parent > 0 && parents.ContainsKey(parent) && ParentOf(parents, parent) <= 0)
            {
                continue;
            }
            JObject item = CategoryOut(cat);
            JArray child = new JArray();
            if (parent <= 0)
            {
                foreach (JObject sub in all)
                {
                    if (Store.Int(sub["parent_id"]) == Store.Int(cat["id"]))
                    {
                        child.Add(CategoryOut(sub));
                    }
                }
            }
            item["child"] = child;
            list.Add(item);
        }
        JObject data = new JObject();
        data["list"] = list;
        data["total"] = list.Count;
        return Ok(data, string.Empty);
    }

    static JObject CategoryOut(JObject cat)
    {
        JObject o = new JObject();
        o["id"] = Store.Int(cat["id"]);
        o["name"] = Store.Str(cat["name"]);
        o["parent_id"] = Math.Max(0, Store.Int(cat["parent_id"]));
        return o;
    }

    Reply RawThingList(Request req, int id)
    {
        Dictionary<int, int> parents = ParentMap("rawthing");
        List<JObject> items = new List<JObject>();
        foreach (JObject raw in m_Store.All("rawthings"))
        {
            if (CategoryMatches(req, parents, Store.Int(raw["category_id"])) && NameMatches(req, raw["name"]))
            {
                items.Add(raw);
            }
        }
        return Ok(Page(req, items, delegate (JObject raw)
        {
            int cat = Store.Int(raw["category_id"]);
            JObject o = new JObject();
            o["id"] = Store.Int(raw["id"]);
            o["name"] = Store.Str(raw["name"]);
            o["cover"] = FileUrl(req, raw["cover"]);
            o["asset_file"] = FileUrl(req, raw["asset_file"]);
            o["category_id"] = cat;
            o["parent_category_id"] = ParentOf(parents, cat) > 0 ? ParentOf(parents, cat) : cat;
            return o;
        }), string.Empty);
    }

    // things (type 1, with an original) and groups (type 2, with children) share the /material/<id> ids
    List<JObject> Materials()
    {
        List<JObject> items = new List<JObject>();
        foreach (JObject rec in m_Store.All("things"))
        {
            rec["type"] = 1;
            items.Add(rec);
        }
        foreach (JObject rec in m_Store.All("groups"))
        {
            rec["type"] = 2;
            items.Add(rec);
        }
        return NewestFirst(items);
    }

    JObject Material(int id)
    {
        JObject rec = m_Store.Get("things", id);
        if (rec != null)
        {
            rec["type"] = 1;
            return rec;
        }
        rec = m_Store.Get("groups", id);
        if (rec != null)
        {
            rec["type"] = 2;
        }
        return rec;
    }

    List<int> Favourites(Request req)
    {
        JObject doc = req.User == null ? null : m_Store.ReadDoc("favourites", req.UserName);
        return doc == null ? new List<int>() : Store.Ids(doc["material_ids"]);
    }

    Reply ThingList(Request req, int id)
    {
        Dictionary<int, int> parents = ParentMap("thing");
        List<int> favourites = Favourites(req);
        List<JObject> items = new List<JObject>();
        foreach (JObject rec in Materials())
        {
            if (CategoryMatches(req, parents, Store.Int(rec["category_id"])) && OwnMatches(req, rec) && NameMatches(req, rec["name"]))
            {
                items.Add(rec);
            }
        }
        return Ok(Page(req, items, delegate (JObject rec) { return MaterialOut(req, rec, parents, favourites); }), string.Empty);
    }

    Reply FavouriteList(Request req, int id)
    {
        Dictionary<int, int> parents = ParentMap("thing");
        List<int> favourites = Favourites(req);
        List<JObject> items = new List<JObject>();
        foreach (int fav in favourites)
        {
            JObject rec = Material(fav);
            if (rec != null && CategoryMatches(req, parents, Store.Int(rec["category_id"])) && NameMatches(req, rec["name"]))
            {
                items.Add(rec);
            }
        }
        return Ok(Page(req, items, delegate (JObject rec) { return MaterialOut(req, rec, parents, favourites); }), string.Empty);
    }

    JObject MaterialOut(Request req, JObject rec, Dictionary<int, int> parents, List<int> favourites)
    {
        int id = Store.Int(rec["id"]);
        int cat = Store.Int(rec["category_id"]);
        JObject o = Store.Int(rec["type"]) == 2 ? GroupOut(req, rec) : SimpleOut(req, rec);
        o["parent_category_id"] = ParentOf(parents, cat) > 0 ? ParentOf(parents, cat) : cat;
        o["is_favorite"] = favourites.Contains(id) ? 1 : 0;
        if (Store.Int(rec["type"]) == 2)
        {
            JArray child = new JArray();
            foreach (JObject simple in GroupLeaves(rec))
            {
                child.Add(SimpleOut(req, simple));
            }
            o["child"] = child;
        }
        return o;
    }

    JObject SimpleOut(Request req, JObject rec)
    {
        int rawId = Store.Int(rec["original_id"]);
        JObject raw = m_Store.Get("rawthings", rawId);
        JObject o = new JObject();
        o["id"] = Store.Int(rec["id"]);
        o["type"] = 1;
        o["name"] = Store.Str(rec["name"]);
        o["cover"] = FileUrl(req, rec["cover"]);
        o["asset_file"] = FileUrl(req, rec["asset_file"]);
        o["category_id"] = Store.Int(rec["category_id"]);
        o["original_id"] = rawId;
        o["original_name"] = raw == null ? string.Empty : Store.Str(raw["name"]);
        o["original_asset_file"] = raw == null ? string.Empty : FileUrl(req, raw["asset_file"]);
        return o;
    }

    JObject GroupOut(Request req, JObject rec)
    {
        JObject o = new JObject();
        o["id"] = Store.Int(rec["id"]);
        o["type"] = 2;
        o["name"] = Store.Str(rec["name"]);
        o["cover"] = FileUrl(req, rec["cover"]);
        o["asset_file"] = FileUrl(req, rec["asset_file"]);
        o["category_id"] = Store.Int(rec["category_id"]);
        return o;
    }

    // the simple things a group is made of, through nested groups, each once
    List<JObject> GroupLeaves(JObject group)
    {
        List<JObject> leaves = new List<JObject>();
        CollectLeaves(group, leaves, new HashSet<int>(), new HashSet<int>());
        return leaves;
    }

    void CollectLeaves(JObject group, List<JObject> leaves, HashSet<int> seenThings, HashSet<int> seenGroups)
    {
        if (!seenGroups.Add(Store.Int(group["id"])))
        {
            return;
        }
        foreach (int childId in Store.Ids(group["child_ids"]))
        {
            JObject thing = m_Store.Get("things", childId);
            if (thing != null)
            {
                if (seenThings.Add(childId))
                {
                    leaves.Add(thing);
                }
                continue;
            }
            JObject sub = m_Store.Get("groups", childId);
            if (sub != null)
            {
                CollectLeaves(sub, leaves, seenThings, seenGroups);
            }
        }
    }

    // case and hall layout contents: the groups among the ids ("combination") and every simple thing, the groups' own included ("simple")
    void Contents(Request req, List<int> ids, JObject data)
    {
        JArray combination = new JArray();
        JArray simple = new JArray();
        HashSet<int> seenThings = new HashSet<int>();
        HashSet<int> seenGroups = new HashSet<int>();
        foreach (int id in ids)
        {
            JObject thing = m_Store.Get("things", id);
            if (thing != null)
            {
                if (seenThings.Add(id))
                {
                    simple.Add(SimpleOut(req, thing));
                }
                continue;
            }
            JObject group = m_Store.Get("groups", id);
            if (group != null && !seenGroups.Contains(id))
            {
                combination.Add(GroupOut(req, group));
                List<JObject> leaves = new List<JObject>();
                CollectLeaves(group, leaves, seenThings, seenGroups);
                foreach (JObject leaf in leaves)
                {
                    simple.Add(SimpleOut(req, leaf));
                }
            }
        }
        data["combination"] = combination;
        data["simple"] = simple;
    }

    Reply HallList(Request req, int id)
    {
        List<JObject> items = new List<JObject>();
        foreach (JObject hall in m_Store.All("halls"))
        {
            if (NameMatches(req, hall["name"]))
            {
                items.Add(hall);
            }
        }
        return Ok(Page(req, items, delegate (JObject hall) { return HallOut(req, hall); }), string.Empty);
    }

    static JObject HallOut(Request req, JObject hall)
    {
        JObject o = new JObject();
        o["id"] = Store.Int(hall["id"]);
        o["name"] = Store.Str(hall["name"]);
        o["cover"] = FileUrl(req, hall["cover"]);
        o["asset_file"] = FileUrl(req, hall["asset_file"]);
        o["asset_lmd"] = FileUrl(req, hall["asset_lmd"]);
        // the case info reads the light map bundle as "asset_lmd_file"
        o["asset_lmd_file"] = o["asset_lmd"];
        return o;
    }

    Reply LayoutList(Request req, int id)
    {
        List<JObject> items = new List<JObject>();
        foreach (JObject house in NewestFirst(m_Store.All("housetypes")))
        {
            // the list is the signed-in user's own layouts (the client sends no is_own flag here)
            if (req.User != null && Store.Str(house["owner"]) == req.UserName && NameMatches(req, house["hall"], house["hotel"]))
            {
                items.Add(house);
            }
        }
        return Ok(Page(req, items, delegate (JObject house) { return HouseOut(req, house); }), string.Empty);
    }

    static JObject HouseOut(Request req, JObject house)
    {
        JObject o = new JObject();
        o["id"] = Store.Int(house["id"]);
        o["hall"] = Store.Str(house["hall"]);
        o["hotel"] = Store.Str(house["hotel"]);
        o["description"] = Store.Str(house["description"]);
        o["cover"] = FileUrl(req, house["cover"]);
        o["asset_file"] = FileUrl(req, house["asset_file"]);
        o["painting_file"] = FileUrl(req, house["painting_file"]);
        o["styles"] = Store.Str(house["styles"]);
        return o;
    }

    Reply LayoutInfo(Request req, int id)
    {
        JObject house = m_Store.Get("housetypes", id);
        if (house == null)
        {
            return Fail(404, "户型不存在");
        }
        JObject data = new JObject();
        data["house"] = HouseOut(req, house);
        Contents(req, Store.Ids(house["material_ids"]), data);
        return Ok(data, string.Empty);
    }

    Reply CaseList(Request req, int id)
    {
        Dictionary<int, int> parents = ParentMap("case");
        List<JObject> items = new List<JObject>();
        foreach (JObject rec in NewestFirst(m_Store.All("cases")))
        {
            if (CategoryMatches(req, parents, Store.Int(rec["category_id"])) && OwnMatches(req, rec) && NameMatches(req, rec["name"]))
            {
                items.Add(rec);
            }
        }
        return Ok(Page(req, items, delegate (JObject rec)
        {
            JObject o = new JObject();
            o["id"] = Store.Int(rec["id"]);
            o["name"] = Store.Str(rec["name"]);
            o["description"] = Store.Str(rec["description"]);
            o["cover"] = FileUrl(req, rec["cover"]);
            o["asset_file"] = FileUrl(req, rec["asset_file"]);
            o["category_id"] = Store.Int(rec["category_id"]);
            o["hall_type"] = Store.Int(rec["hall_type"]);
            return o;
        }), string.Empty);
    }

    Reply CaseInfo(Request req, int id)
    {
        JObject rec = m_Store.Get("cases", id);
        if (rec == null)
        {
            return Fail(404, "方案不存在");
        }
        int hallType = Store.Int(rec["hall_type"]) == 1 ? 1 : 0;
        int hallId = Store.Int(rec["hall_id"]);
        int houseId = Store.Int(rec["house_id"]);
        // the viewer may open the case in another hall: ?house_id= (a layout) or ?hall_id= (a hall)
        if (req.IntArg("house_id") > 0)
        {
            hallType = 1;
            houseId = req.IntArg("house_id");
        }
        else if (req.IntArg("hall_id") > 0)
        {
            hallType = 0;
            hallId = req.IntArg("hall_id");
        }
        JObject program = new JObject();
        program["id"] = Store.Int(rec["id"]);
        program["name"] = Store.Str(rec["name"]);
        program["description"] = Store.Str(rec["description"]);
        program["cover"] = FileUrl(req, rec["cover"]);
        program["asset_file"] = FileUrl(req, rec["asset_file"]);
        program["category_id"] = Store.Int(rec["category_id"]);
        program["hall_type"] = hallType;
        JObject house = hallType == 1 ? m_Store.Get("housetypes", houseId) : null;
        JObject hall = hallType == 0 ? m_Store.Get("halls", hallId) : null;
        program["house"] = house == null ? null : HouseOut(req, house);
        program["hall"] = hall == null ? null : HallOut(req, hall);
        JObject data = new JObject();
        data["program"] = program;
        Contents(req, Store.Ids(rec["material_ids"]), data);
        return Ok(data, string.Empty);
    }

    Reply NamedList(Request req, string kind)
    {
        List<JObject> items = new List<JObject>();
        foreach (JObject rec in m_Store.All(kind))
        {
            if (NameMatches(req, rec["name"]))
            {
                items.Add(rec);
            }
        }
        return Ok(Page(req, items, delegate (JObject rec)
        {
            JObject o = new JObject();
            o["id"] = Store.Int(rec["id"]);
            o["name"] = Store.Str(rec["name"]);
            o["asset_file"] = FileUrl(req, rec["asset_file"]);
            return o;
        }), string.Empty);
    }

    // ------------------------------------------------------------------ writes

    static List<int> ParseIds(string csv)
    {
        List<int> ids = new List<int>();
        foreach (string part in csv.Split(','))
        {
            int id;
            if (int.TryParse(part.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) && id > 0 && !ids.Contains(id))
            {
                ids.Add(id);
            }
        }
        return ids;
    }

    static JArray ToArray(List<int> ids)
    {
        JArray array = new JArray();
        foreach (int id in ids)
        {
            array.Add(id);
        }
        return array;
    }

    // a field from the request if it was sent, else the stored one
    static string Field(Request req, JObject rec, string arg, string key)
    {
        return req.Has(arg) ? req.Arg(arg) : Store.Str(rec[key]);
    }

    static void SetFile(Request req, JObject rec, string arg)
    {
        if (req.Has(arg))
        {
            rec[arg] = StoredPath(req.Arg(arg));
        }
    }

    static JObject IdData(int id)
    {
        JObject data = new JObject();
        data["id"] = id;
        return data;
    }

    // POST /material (new) and PUT /material/<id>: type=1 a simple thing (record_id = its original), type=2 a group (record_id = child ids)
    Reply SaveMaterial(Request req, int id)
    {
        if (req.User == null)
        {
            return Fail(401, "请先登录");
        }
        JObject rec;
        int type;
        if (id > 0)
        {
            rec = Material(id);
            if (rec == null)
            {
                return Fail(404, "素材不存在");
            }
            type = Store.Int(rec["type"]);
            if (req.Has("type") && req.IntArg("type") != type)
            {
                return Fail(422, "素材类型不能修改");
            }
        }
        else
        {
            type = req.IntArg("type");
            if (type != 1 && type != 2)
            {
                return Fail(422, "素材类型错误");
            }
            rec = new JObject();
        }

        string name = Field(req, rec, "name", "name");
        int category = req.Has("category_id") ? req.IntArg("category_id") : Store.Int(rec["category_id"]);
        string asset = req.Has("asset_file") ? StoredPath(req.Arg("asset_file")) : Store.Str(rec["asset_file"]);
        if (name.Length == 0)
        {
            return Fail(422, "名称不能为空");
        }
        if (m_Store.Get("categories/thing", category) == null)
        {
            return Fail(422, "分类不存在");
        }
        if (asset.Length == 0)
        {
            return Fail(422, "资源文件不能为空");
        }
        List<int> children = null;
        int original = Store.Int(rec["original_id"]);
        if (req.Has("record_id"))
        {
            if (type == 1)
            {
                original = req.IntArg("record_id");
            }
            else
            {
                children = new List<int>();
                foreach (int child in ParseIds(req.Arg("record_id")))
                {
                    if (child == id)
                    {
                        return Fail(422, "组合素材不能包含自身");
                    }
                    if (Material(child) == null)
                    {
                        return Fail(422, "素材不存在: " + child);
                    }
                    children.Add(child);
                }
            }
        }
        if (type == 1 && m_Store.Get("rawthings", original) == null)
        {
            return Fail(422, "原始素材不存在");
        }
        if (type == 2 && children == null && id == 0)
        {
            children = new List<int>();
        }
        if (type == 2 && (children != null ? children.Count : Store.Ids(rec["child_ids"]).Count) == 0)
        {
            return Fail(422, "组合素材没有子素材");
        }

        bool isNew = id == 0;
        if (isNew)
        {
            id = m_Store.NextId("things", "groups");
            rec["id"] = id;
            rec["type"] = type;
            rec["owner"] = req.UserName;
            rec["created_at"] = Now();
        }
        rec["type"] = type;
        rec["name"] = name;
        rec["category_id"] = category;
        SetFile(req, rec, "cover");
        rec["asset_file"] = asset;
        if (req.Has("asset_name"))
        {
            rec["asset_name"] = req.Arg("asset_name");
        }
        if (type == 1)
        {
            rec["original_id"] = original;
        }
        else if (children != null)
        {
            rec["child_ids"] = ToArray(children);
        }
        rec["updated_at"] = Now();
        m_Store.Put(type == 1 ? "things" : "groups", rec);
        return Ok(IdData(id), isNew ? "上传成功" : "保存成功");
    }

    // POST /v2/program (new) and PUT /v2/program/<id>
    Reply SaveCase(Request req, int id)
    {
        if (req.User == null)
        {
            return Fail(401, "请先登录");
        }
        JObject rec;
        if (id > 0)
        {
            rec = m_Store.Get("cases", id);
            if (rec == null)
            {
                return Fail(404, "方案不存在");
            }
        }
        else
        {
            rec = new JObject();
        }
        string name = Field(req, rec, "name", "name");
        int category = req.Has("category_id") ? req.IntArg("category_id") : Store.Int(rec["category_id"]);
        string asset = req.Has("asset_file") ? StoredPath(req.Arg("asset_file")) : Store.Str(rec["asset_file"]);
        int hallType = req.Has("hall_type") ? req.IntArg("hall_type") : Store.Int(rec["hall_type"]);
        int hallId = req.Has("hall_id") ? req.IntArg("hall_id") : Store.Int(rec["hall_id"]);
        int houseId = req.Has("house_id") ? req.IntArg("house_id") : Store.Int(rec["house_id"]);
        if (name.Length == 0)
        {
            return Fail(422, "名称不能为空");
        }
        if (m_Store.Get("categories/case", category) == null)
        {
            return Fail(422, "分类不存在");
        }
        if (asset.Length == 0)
        {
            return Fail(422, "资源文件不能为空");
        }
        if (hallType == 1 ? m_Store.Get("housetypes", houseId) == null : m_Store.Get("halls", hallId) == null)
        {
            return Fail(422, "宴会厅不存在");
        }

        bool isNew = id == 0;
        if (isNew)
        {
            id = m_Store.NextId("cases");
            rec["id"] = id;
            rec["owner"] = req.UserName;
            rec["created_at"] = Now();
        }
        rec["name"] = name;
        rec["description"] = Field(req, rec, "description", "description");
        rec["category_id"] = category;
        SetFile(req, rec, "cover");
        rec["asset_file"] = asset;
        if (req.Has("asset_name"))
        {
            rec["asset_name"] = req.Arg("asset_name");
        }
        rec["hall_type"] = hallType == 1 ? 1 : 0;
        rec["hall_id"] = hallType == 1 ? 0 : hallId;
        rec["house_id"] = hallType == 1 ? houseId : 0;
        if (req.Has("material_id"))
        {
            rec["material_ids"] = ToArray(ParseIds(req.Arg("material_id")));
        }
        else if (rec["material_ids"] == null)
        {
            rec["material_ids"] = new JArray();
        }
        rec["updated_at"] = Now();
        m_Store.Put("cases", rec);
        return Ok(IdData(id), isNew ? "上传成功" : "保存成功");
    }

    // POST /v2/house/type (new) and PUT /v2/house/type/<id>
    Reply SaveLayout(Request req, int id)
    {
        if (req.User == null)
        {
            return Fail(401, "请先登录");
        }
        JObject rec;
        if (id > 0)
        {
            rec = m_Store.Get("housetypes", id);
            if (rec == null)
            {
                return Fail(404, "户型不存在");
            }
        }
        else
        {
            rec = new JObject();
        }
        string hall = Field(req, rec, "hall", "hall");
        string hotel = Field(req, rec, "hotel", "hotel");
        string asset = req.Has("asset_file") ? StoredPath(req.Arg("asset_file")) : Store.Str(rec["asset_file"]);
        if (hall.Length == 0 || hotel.Length == 0)
        {
            return Fail(422, "请填写酒店和宴会厅名称");
        }
        if (asset.Length == 0)
        {
            return Fail(422, "资源文件不能为空");
        }

        bool isNew = id == 0;
        if (isNew)
        {
            id = m_Store.NextId("housetypes");
            rec["id"] = id;
            rec["owner"] = req.UserName;
            rec["created_at"] = Now();
        }
        rec["hall"] = hall;
        rec["hotel"] = hotel;
        rec["description"] = Field(req, rec, "description", "description");
        SetFile(req, rec, "cover");
        rec["asset_file"] = asset;
        if (req.Has("asset_name"))
        {
            rec["asset_name"] = req.Arg("asset_name");
        }
        SetFile(req, rec, "painting_file");
        rec["styles"] = Field(req, rec, "styles", "styles");
        if (req.Has("material_id"))
        {
            rec["material_ids"] = ToArray(ParseIds(req.Arg("material_id")));
        }
        else if (rec["material_ids"] == null)
        {
            rec["material_ids"] = new JArray();
        }
        rec["updated_at"] = Now();
        m_Store.Put("housetypes", rec);
        return Ok(IdData(id), isNew ? "上传成功" : "保存成功");
    }

    // POST /material/<id>/favorite: adds the thing to the user's favourites, or takes it out when it is in
    Reply ToggleFavourite(Request req, int id)
    {
        if (req.User == null)
        {
            return Fail(401, "请先登录");
        }
        if (Material(id) == null)
        {
            return Fail(404, "素材不存在");
        }
        List<int> favourites = Favourites(req);
        bool added = !favourites.Contains(id);
        if (added)
        {
            favourites.Insert(0, id);
        }
        else
        {
            favourites.Remove(id);
        }
        JObject doc = new JObject();
        doc["user"] = req.UserName;
        doc["material_ids"] = ToArray(favourites);
        m_Store.WriteDoc("favourites", req.UserName, doc);
        JObject data = new JObject();
        data["id"] = id;
        data["is_favorite"] = added ? 1 : 0;
        return Ok(data, added ? "收藏成功" : "已取消收藏");
    }

    Reply QrCode(Request req, int id)
    {
        JObject rec = m_Store.Get("cases", id);
        if (rec == null)
        {
            return Fail(404, "方案不存在");
        }
        // the code holds the case's link for the phone (its v2 mobile info)
        string link = "http://" + req.Host + V2 + "/program/mobile/" + id;
        byte[] png = PngByteQRCodeHelper.GetQRCode(link, QRCodeGenerator.ECCLevel.Q, 8);
        JObject data = new JObject();
        data["id"] = id;
        data["url"] = FileUrl(req, m_Store.SaveFile("qrcode_case_" + id + ".png", png));
        return Ok(data, "获取成功");
    }

    Reply Share(Request req, int id)
    {
        JObject rec = m_Store.Get("cases", id);
        if (rec == null)
        {
            return Fail(404, "方案不存在");
        }
        string phone = req.Arg("phone");
        if (!Regex.IsMatch(phone, "^[0-9]{11}$"))
        {
            return Fail(422, "请输入11位手机号");
        }
        JArray phones = rec["share_phones"] as JArray;
        if (phones == null)
        {
            phones = new JArray();
        }
        bool known = false;
        foreach (JToken p in phones)
        {
            known |= Store.Str(p) == phone;
        }
        if (!known)
        {
            phones.Add(phone);
        }
        rec["share_phones"] = phones;
        rec["shared"] = 1;
        rec["shared_at"] = Now();
        m_Store.Put("cases", rec);
        m_Store.AppendLog("sms.log", Now() + "\tshare\t" + phone + "\tcase " + id + " " + Store.Str(rec["name"]));
        JObject data = new JObject();
        data["id"] = id;
        data["phone"] = phone;
        data["shared"] = 1;
        return Ok(data, "发送成功");
    }

    // the voice guide (voices/<id>.json): by the case or category id, or by the case name with ?cname=
    Reply Voices(Request req, int id)
    {
        JObject rec = null;
        foreach (JObject one in m_Store.All("voices"))
        {
            if (req.Has("cname") ? Store.Str(one["cname"]) == req.Arg("cname") : Store.Int(one["id"]) == id)
            {
                rec = one;
            }
        }
        JArray list = new JArray();
        foreach (JToken voice in rec == null ? new JArray() : (JArray)rec["list"])
        {
            JObject o = (JObject)voice.DeepClone();
            o["path"] = FileUrl(req, voice["path"]);
            list.Add(o);
        }
        return Ok(list, string.Empty);
    }
}
