// Stand-in for the Firebase Realtime Database server: the database is one JSON file, read and
// written under a lock on each call, so a later run or another "device" sees what was written.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static readonly object gate = new object();
        static string filePath;

        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        // FIREBASE_DB_FILE, or firebase-database.json in local application data/river-kraken.
        public static string FilePath
        {
            get
            {
                return filePath ?? Environment.GetEnvironmentVariable("FIREBASE_DB_FILE") ??
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "river-kraken", "firebase-database.json");
            }
            set { filePath = value; }
        }

        public DatabaseReference RootReference => new DatabaseReference(new string[0]);

        public DatabaseReference GetReference(string _path) => RootReference.Child(_path);

        // Under the lock, gives the stored tree to _change, then saves it unless _change is null.
        internal static JsonNode Use(Action<JsonObject> _change)
        {
            lock (gate)
            {
                string path = FilePath;
                JsonObject holder = new JsonObject { ["tree"] = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null };
                if (_change != null)
                {
                    _change(holder);
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    File.WriteAllText(path, holder["tree"]?.ToJsonString() ?? "null");
                }
                return holder["tree"];
            }
        }
    }

    public class DatabaseReference
    {
        readonly string[] keys;

        internal DatabaseReference(string[] _keys) => keys = _keys;

        public DatabaseReference Child(string _key) => new DatabaseReference(keys.Append(_key).ToArray());

        // Replaces what is stored here; bad JSON faults the task.
        public Task SetRawJsonValueAsync(string _json)
        {
            try
            {
                JsonNode value = JsonNode.Parse(_json);
                FirebaseDatabase.Use(holder =>
                {
                    JsonObject parent = holder;
                    string last = "tree";
                    foreach (string key in keys)
                    {
                        parent = parent[last] as JsonObject ?? (JsonObject)(parent[last] = new JsonObject());
                        last = key;
                    }
                    parent[last] = value;
                });
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        // Completes on the thread pool, so continuations run off the main thread.
        public Task<DataSnapshot> GetValueAsync()
        {
            return Task.Run(() => keys.Aggregate(new DataSnapshot(FirebaseDatabase.Use(null)), (s, key) => s.Child(key)));
        }
    }

    public class DataSnapshot
    {
        readonly JsonNode node;

        internal DataSnapshot(JsonNode _node) => node = _node;

        public DataSnapshot Child(string _key) => new DataSnapshot((node as JsonObject)?[_key]);

        // A string, long, double, bool, Dictionary or List; null where nothing is stored.
        public object Value => ToValue(node);

        static object ToValue(JsonNode _node)
        {
            return _node?.GetValueKind() switch
            {
                JsonValueKind.Object => _node.AsObject().ToDictionary(p => p.Key, p => ToValue(p.Value)),
                JsonValueKind.Array => _node.AsArray().Select(ToValue).ToList(),
                JsonValueKind.Number => _node.AsValue().TryGetValue(out long l) ? l : (object)_node.GetValue<double>(),
                JsonValueKind.String => _node.GetValue<string>(),
                JsonValueKind.True or JsonValueKind.False => _node.GetValue<bool>(),
                _ => null
            };
        }
    }
}
