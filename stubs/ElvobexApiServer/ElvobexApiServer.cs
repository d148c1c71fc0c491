// Stand-in for the Elvobex services host that the client core (034) calls over HTTP: no server of
// the project answers the routes of its project and structure-node command and query services.
// It serves those routes on 127.0.0.1 from an in-memory store of the posted entities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElvobexApiServer
{
    public sealed class InMemoryElvobexApiServer : IDisposable
    {
        private static readonly Regex _Route = new Regex(@"^/api/Repository/(?<r>[^/]+)(/Project/(?<p>[^/]+))?(?<rest>/.*)?$", RegexOptions.IgnoreCase);

        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<Guid, JObject> _projects = new Dictionary<Guid, JObject>();
        private readonly Dictionary<Guid, JObject> _nodes = new Dictionary<Guid, JObject>();
        private readonly object _lock = new object();

        public InMemoryElvobexApiServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUri = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseUri);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string BaseUri { get; }

        // The number of saves still to be answered as the services host answers an IO issue that
        // it raised gracefully: each posted entity gets IoIssueRaisedGracefullyGetNewItemAndRetry
        // and nothing is stored, so the client is to send it again.
        public int IoIssues { get; set; }

        public void Dispose() => _listener.Close();

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int status;
            object body = null;
            try
            {
                string json = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (_lock)
                {
                    status = Route(context.Request.HttpMethod, context.Request.Url.AbsolutePath, json.Length > 0 ? JToken.Parse(json) : null, out body);
                }
            }
            catch (Exception)
            {
                status = 500;
            }
            context.Response.StatusCode = status;
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private int Route(string method, string path, JToken input, out object body)
        {
            body = null;
            Match m = _Route.Match(path);
            if (!m.Success) return 404;
            Guid projectId = m.Groups["p"].Success ? Guid.Parse(m.Groups["p"].Value) : Guid.Empty;
            string[] rest = m.Groups["rest"].Value.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (projectId == Guid.Empty)
            {
                if (rest.Length == 1 && rest[0] == "Projects" && method == "GET") { body = _projects.Values.ToList(); return 200; }
                if (rest.Length == 1 && rest[0] == "Projects" && method == "POST") return Save(_projects, (JArray)input, null, out body);
                return 404;
            }
            if (rest.Length == 0 && method == "GET") { return Found(_projects, projectId, out body); }
            if (rest.Length == 0 && method == "DELETE") return Delete(projectId, out body);
            if (rest.Length == 1 && rest[0] == "StructureNodes" && method == "GET") { body = Children(projectId); return 200; }
            if (rest.Length == 1 && rest[0] == "StructureNodes" && method == "POST") return Save(_nodes, (JArray)input, projectId, out body);
            if (rest.Length == 1 && rest[0] == "GetStructureNodesById" && method == "POST") { body = input.Select(id => (Guid)id).Where(_nodes.ContainsKey).Select(id => _nodes[id]).ToList(); return 200; }
            if (rest.Length < 2 || rest[0] != "StructureNode") return 404;

            Guid nodeId = Guid.Parse(rest[1]);
            if (rest.Length == 2 && method == "GET") return Found(_nodes, nodeId, out body);
            if (rest.Length == 2 && method == "DELETE") return Delete(nodeId, out body);
            if (rest.Length == 3 && rest[2] == "StructureNodes" && method == "GET") { body = Children(nodeId); return 200; }
            if (rest.Length == 3 && rest[2] == "StructureNodes" && method == "POST") return Save(_nodes, (JArray)input, nodeId, out body);
            if (rest.Length == 3 && rest[2] == "Copy" && method == "POST") return Copy(nodeId, (JObject)input, out body);
            return 404;
        }

        private static int Found(Dictionary<Guid, JObject> store, Guid id, out object body)
        {
            store.TryGetValue(id, out JObject entity);
            body = entity;
            return entity == null ? 404 : 200;
        }

        private List<JObject> Children(Guid parentId)
        {
            return _nodes.Values.Where(n => (Guid)n["ParentId"] == parentId).OrderBy(n => (int?)n["SortIndex"] ?? 0).ToList();
        }

        // Nodes go under the parent their route names (the project for root nodes); a parent that
        // is neither a stored project nor a stored node is refused, so the tree stays whole. A
        // stored entity posted with another version than the stored one (another client saved it
        // since) is a conflict: it stays as stored, and the answer is 409.
        private int Save(Dictionary<Guid, JObject> store, JArray entities, Guid? parentId, out object body)
        {
            var items = new List<object>();
            if (IoIssues > 0)
            {
                IoIssues--;
                items.AddRange(entities.Select(e => new { EntityId = (Guid)e["Id"], EntityVersion = 0, CreateUpdateResultType = "IoIssueRaisedGracefullyGetNewItemAndRetry" }));
                body = new { CreateUpdateResultItems = items, TransactionId = Guid.NewGuid() };
                return 200;
            }
            bool conflict = false;
            foreach (JObject entity in entities.Cast<JObject>())
            {
                Guid id = (Guid)entity["Id"];
                if (parentId.HasValue && !_projects.ContainsKey(parentId.Value) && !_nodes.ContainsKey(parentId.Value))
                {
                    body = null;
                    return 400;
                }
                bool known = store.TryGetValue(id, out JObject old);
                if (known && (int)entity["Version"] != (int)old["Version"])
                {
                    conflict = true;
                    items.Add(new { EntityId = id, EntityVersion = (int)old["Version"], CreateUpdateResultType = "ConcurrencyConflict" });
                    continue;
                }
                if (parentId.HasValue) entity["ParentId"] = parentId.Value;
                entity["Version"] = known ? (int)old["Version"] + 1 : 1;
                store[id] = entity;
                items.Add(new { EntityId = id, EntityVersion = (int)entity["Version"], CreateUpdateResultType = known ? "Updated" : "Created" });
            }
            body = new { CreateUpdateResultItems = items, TransactionId = Guid.NewGuid() };
            return conflict ? 409 : 200;
        }

        private int Delete(Guid id, out object body)
        {
            body = null;
            if (!_projects.Remove(id) && !_nodes.Remove(id)) return 404;
            foreach (JObject child in _nodes.Values.Where(n => (Guid)n["ParentId"] == id).ToList())
            {
                Delete((Guid)child["Id"], out _);
            }
            body = new { DeleteResultTypes = new[] { "Deleted" }, TransactionId = Guid.NewGuid() };
            return 200;
        }

        // The copy gets a new id and goes under the target parent; a deep copy takes the subtree
        // along, each descendant with a new id under its copied parent.
        private int Copy(Guid sourceId, JObject command, out object body)
        {
            body = null;
            if (!_nodes.TryGetValue(sourceId, out JObject source)) return 404;
            Guid copyId = CopyNode(source, (Guid)command["TargetParentId"], (string)command["TitlePrefix"] ?? string.Empty, (bool)command["DeepCopy"]);
            if ((int)command["SortIndex"] >= 0) _nodes[copyId]["SortIndex"] = command["SortIndex"];
            body = new { CreateUpdateResultItems = new[] { new { EntityId = copyId, EntityVersion = 1, CreateUpdateResultType = "Created" } }, TransactionId = Guid.NewGuid() };
            return 200;
        }

        private Guid CopyNode(JObject source, Guid parentId, string titlePrefix, bool deep)
        {
            var copy = (JObject)source.DeepClone();
            Guid copyId = Guid.NewGuid();
            copy["Id"] = copyId;
            copy["ParentId"] = parentId;
            copy["Version"] = 1;
            if (copy["Description"] is JObject description && titlePrefix.Length > 0)
            {
                description["Title"] = titlePrefix + (string)description["Title"];
            }
            _nodes[copyId] = copy;
            if (deep)
            {
                foreach (JObject child in Children((Guid)source["Id"]))
                {
                    CopyNode(child, copyId, string.Empty, true);
                }
            }
            return copyId;
        }
    }
}
