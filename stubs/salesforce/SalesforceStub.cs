// Stand-in for the Salesforce SOAP API (enterprise, urn:enterprise.soap.sforce.com) on 127.0.0.1:
// login, describeGlobal, describeSObjects, query, queryMore, create and logout over the users, objects
// and records of data.xml. Created FeedPost and Attachment records are written with their bytes to
// the --out folder. The records are serialized with the library's own sforce types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using ScanToSFUpload.sforce;

namespace ScanToOffice.Stubs
{
    internal static class SalesforceStub
    {
        private const string Ns = "urn:enterprise.soap.sforce.com";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        private static XElement data;
        private static string outDir;
        private static int pageSize;
        private static string serverUrl;
        private static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private static readonly Dictionary<string, List<sObject>> locators = new Dictionary<string, List<sObject>>();
        private static int nextId = 1;
        private static int stallQueryMore, queryMoreCount;
        private static bool stalling;
        private static readonly List<HttpListenerContext> stalled = new List<HttpListenerContext>();

        private static int Main(string[] args)
        {
            var opt = new Dictionary<string, string> { { "--data", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.xml") }, { "--page-size", "200" }, { "--stall-query-more", "0" } };
            for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i]] = args[i + 1];
            if (!opt.ContainsKey("--port") || !opt.ContainsKey("--out"))
            {
                Console.WriteLine("usage: SalesforceStub.exe --port <port> --out <folder> [--data data.xml] [--page-size n] [--stall-query-more n]");
                return 1;
            }
            data = XElement.Load(opt["--data"]);
            outDir = opt["--out"];
            pageSize = int.Parse(opt["--page-size"]);
            stallQueryMore = int.Parse(opt["--stall-query-more"]);
            Directory.CreateDirectory(outDir);
            string prefix = "http://127.0.0.1:" + opt["--port"] + "/";
            serverUrl = prefix + "services/Soap/c/20.0";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("listening on " + serverUrl);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string response;
                try
                {
                    response = Handle(XDocument.Load(context.Request.InputStream));
                    context.Response.StatusCode = 200;
                }
                catch (Exception e)
                {
                    Fault f = e as Fault ?? new Fault("UNKNOWN_EXCEPTION", e.Message);
                    Console.WriteLine("fault " + f.Code + " " + (e.InnerException ?? e).Message);
                    response = Envelope("<soapenv:Fault><faultcode xmlns:sf=\"urn:fault.enterprise.soap.sforce.com\">sf:" + f.Code
                        + "</faultcode><faultstring>" + System.Security.SecurityElement.Escape(f.Code + ": " + f.Message) + "</faultstring></soapenv:Fault>");
                    context.Response.StatusCode = 500;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(response);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                if (stalling)
                {
                    // The headers and half of the answer go out; the rest never comes.
                    stalling = false;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length / 2);
                    context.Response.OutputStream.Flush();
                    stalled.Add(context);
                    continue;
                }
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private sealed class Fault : Exception
        {
            public readonly string Code;
            public Fault(string code, string message) : base(message) { Code = code; }
        }

        private static string Handle(XDocument request)
        {
            XElement call = request.Root.Element(XName.Get("Body", SoapNs)).Elements().First();
            string op = call.Name.LocalName;
            Console.WriteLine(op);
            if (op != "login")
            {
                XElement header = request.Root.Element(XName.Get("Header", SoapNs));
                string session = header == null ? null : header.Descendants(XName.Get("sessionId", Ns)).Select(e => e.Value).FirstOrDefault();
                if (session == null || !sessions.ContainsKey(session))
                    throw new Fault("INVALID_SESSION_ID", "Invalid Session ID found in SessionHeader: Illegal Session");
            }
            switch (op)
            {
                case "login": return Respond(op, Login(Arg(call, "username"), Arg(call, "password")));
                // This stub answers logout without dropping the session, so the session id keeps
                // working afterwards. Salesforce ends the session on logout.
                case "logout": return Respond(op);
                case "describeGlobal": return Respond(op, new DescribeGlobalResult
                {
                    sobjects = data.Elements("object").Select(o => new DescribeGlobalSObjectResult { name = (string)o.Attribute("name"), label = (string)o.Attribute("label") }).ToArray()
                });
                case "describeSObjects": return Respond(op, call.Elements(XName.Get("sObjectType", Ns)).Select(e => (object)Describe(e.Value)).ToArray());
                case "query": return Respond(op, Page(Query(Arg(call, "queryString"))));
                case "queryMore":
                    // With --stall-query-more n, the nth queryMore and those after it are never answered in full.
                    stalling = stallQueryMore > 0 && ++queryMoreCount >= stallQueryMore;
                    List<sObject> rest;
                    if (!locators.TryGetValue(Arg(call, "queryLocator"), out rest)) throw new Fault("INVALID_QUERY_LOCATOR", "invalid query locator");
                    locators.Remove(Arg(call, "queryLocator"));
                    return Respond(op, Page(rest));
                case "create":
                    var serializer = new XmlSerializer(typeof(sObject), new XmlRootAttribute("sObjects") { Namespace = Ns });
                    return Respond(op, call.Elements(XName.Get("sObjects", Ns)).Select(e => (object)Create((sObject)serializer.Deserialize(XmlReader.Create(new StringReader(e.ToString()))))).ToArray());
                default: throw new Fault("UNKNOWN_EXCEPTION", "unsupported call " + op);
            }
        }

        private static string Arg(XElement call, string name)
        {
            return (string)call.Element(XName.Get(name, Ns));
        }

        private static LoginResult Login(string username, string passwordAndToken)
        {
            XElement user = data.Elements("user").FirstOrDefault(u => (string)u.Attribute("username") == username
                && (string)u.Attribute("password") + (string)u.Attribute("token") == passwordAndToken);
            if (user == null)
                throw new Fault("INVALID_LOGIN", "Invalid username, password, security token; or user locked out.");
            string session = Guid.NewGuid().ToString("N");
            sessions[session] = (string)user.Attribute("id");
            return new LoginResult { serverUrl = serverUrl, sessionId = session, userId = (string)user.Attribute("id"), passwordExpired = (bool)user.Attribute("passwordExpired") };
        }

        private static DescribeSObjectResult Describe(string name)
        {
            XElement o = data.Elements("object").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (o == null) throw new Fault("INVALID_TYPE", "sObject type '" + name + "' is not supported.");
            return new DescribeSObjectResult
            {
                name = name,
                label = (string)o.Attribute("label"),
                feedEnabled = (bool)o.Attribute("feedEnabled"),
                updateable = (bool)o.Attribute("updateable"),
                fields = o.Elements("field").Select(f => new Field { name = (string)f.Attribute("name"), label = (string)f.Attribute("label"),
                    type = (fieldType)Enum.Parse(typeof(fieldType), (string)f.Attribute("type")) }).ToArray(),
                childRelationships = (bool)o.Attribute("attachments")
                    ? new[] { new ChildRelationship { childSObject = "Attachment", field = "ParentId", relationshipName = "Attachments" } } : null,
            };
        }

        /// <summary>A minimal reading of SOQL: the object after From, the Like and = terms of the Where with And, Or and brackets, the Limit.</summary>
        private static List<sObject> Query(string soql)
        {
            // Only the From, Where and Limit parts are read. The select list is ignored, so every
            // attribute of a matching record comes back, whereas Salesforce returns only the
            // selected fields.
            Match m = Regex.Match(soql, @"\sFrom\s+(\w+)(?:\s+Where\s+(.*?))?(?:\s+Limit\s+(\d+))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) throw new Fault("MALFORMED_QUERY", "unexpected query: " + soql);
            string type = m.Groups[1].Value;
            IEnumerable<XElement> records = data.Elements("record").Where(r => (string)r.Attribute("type") == type);
            if (m.Groups[2].Success)
            {
                var where = new Condition(m.Groups[2].Value, type);
                records = records.Where(where.Matches);
            }
            if (m.Groups[3].Success) records = records.Take(int.Parse(m.Groups[3].Value));
            return records.Select(ToSObject).ToList();
        }

        private static QueryResult Page(List<sObject> records)
        {
            var result = new QueryResult { size = records.Count, done = records.Count <= pageSize, records = records.Take(pageSize).ToArray() };
            if (!result.done)
            {
                result.queryLocator = Guid.NewGuid().ToString("N");
                locators[result.queryLocator] = records.Skip(pageSize).ToList();
            }
            return result;
        }

        private static sObject ToSObject(XElement record)
        {
            Type type = typeof(sObject).Assembly.GetType("ScanToSFUpload.sforce." + (string)record.Attribute("type"));
            var obj = (sObject)Activator.CreateInstance(type);
            foreach (XAttribute a in record.Attributes())
            {
                var property = type.GetProperty(a.Name.LocalName);
                if (property == null) continue;
                if (property.PropertyType == typeof(string)) property.SetValue(obj, a.Value, null);
                else property.SetValue(obj, DateTime.Parse(a.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal), null);
            }
            var owner = type.GetProperty("Owner");
            XElement ownerRecord = Lookup((string)record.Attribute("OwnerId"));
            if (owner != null && ownerRecord != null) owner.SetValue(obj, ToSObject(ownerRecord), null);
            return obj;
        }

        private static XElement Lookup(string id)
        {
            return id == null ? null : data.Elements("record").FirstOrDefault(r => (string)r.Attribute("Id") == id);
        }

        private static SaveResult Create(sObject obj)
        {
            string prefix = obj is FeedPost ? "0F7" : obj is Attachment ? "00P" : "a00";
            obj.Id = prefix + (nextId++).ToString("D12") + "AAA";
            var feed = obj as FeedPost;
            var attachment = obj as Attachment;
            string name = feed != null ? feed.ContentFileName : attachment != null ? attachment.Name : null;
            byte[] body = feed != null ? feed.ContentData : attachment != null ? attachment.Body : null;
            string parent = feed != null ? feed.ParentId : attachment != null ? attachment.ParentId : null;
            if (body != null) File.WriteAllBytes(Path.Combine(outDir, obj.Id + "_" + name), body);
            Console.WriteLine("created {0} {1} {2} on {3}, {4} bytes", obj.GetType().Name, obj.Id, name, parent, body == null ? 0 : body.Length);
            // Every create succeeds here, with no check of required fields or of the parent. The
            // errors a real Salesforce create can return never appear.
            return new SaveResult { id = obj.Id, success = true };
        }

        private static string Respond(string op, params object[] results)
        {
            var sb = new StringBuilder("<" + op + "Response xmlns=\"" + Ns + "\">");
            foreach (object result in results)
            {
                var serializer = new XmlSerializer(result.GetType(), new XmlRootAttribute("result") { Namespace = Ns });
                var one = new StringBuilder();
                using (var w = XmlWriter.Create(one, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    serializer.Serialize(w, result);
                sb.Append(one);
            }
            return Envelope(sb.Append("</" + op + "Response>").ToString());
        }

        private static string Envelope(string body)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"" + SoapNs + "\"><soapenv:Body>" + body + "</soapenv:Body></soapenv:Envelope>";
        }

        /// <summary>The Where clause: terms "Object.Field Like '%x%'" or "Object.Field='x'" joined by And, Or and brackets.</summary>
        private sealed class Condition
        {
            private readonly List<string> tokens = new List<string>();
            private readonly string type;
            private int pos;
            private XElement record;

            public Condition(string where, string type)
            {
                this.type = type;
                foreach (Match t in Regex.Matches(where, @"'(?:\\.|[^'\\])*'|[()=]|[^\s()=']+"))
                    tokens.Add(t.Value);
            }

            public bool Matches(XElement r)
            {
                record = r;
                pos = 0;
                return Or();
            }

            private bool Or()
            {
                bool value = And();
                while (pos < tokens.Count && tokens[pos].Equals("Or", StringComparison.OrdinalIgnoreCase)) { pos++; value |= And(); }
                return value;
            }

            private bool And()
            {
                bool value = Term();
                while (pos < tokens.Count && tokens[pos].Equals("And", StringComparison.OrdinalIgnoreCase)) { pos++; value &= Term(); }
                return value;
            }

            private bool Term()
            {
                if (tokens[pos] == "(")
                {
                    pos++;
                    bool inner = Or();
                    pos++;
                    return inner;
                }
                string field = tokens[pos++], op = tokens[pos++], literal = tokens[pos++];
                string text = Regex.Replace(literal.Substring(1, literal.Length - 2), @"\\(.)", "$1");
                string value = Value(field) ?? string.Empty;
                if (op.Equals("Like", StringComparison.OrdinalIgnoreCase))
                    return Regex.IsMatch(value, "^" + string.Join(".*", text.Split('%').Select(Regex.Escape)) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return value.Equals(text, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>Object.Field, or Object.Relationship.Field through the relationship's Id.</summary>
            private string Value(string path)
            {
                string[] parts = path.Split('.');
                int i = parts[0] == type ? 1 : 0;
                XElement r = record;
                for (; i < parts.Length - 1 && r != null; i++) r = Lookup((string)r.Attribute(parts[i] + "Id"));
                return r == null ? null : (string)r.Attribute(parts[parts.Length - 1]);
            }
        }
    }
}
