// Stand-in for NCMB.NCMBObject (NIFCLOUD mobile backend SDK): a record of a data-store class.
// Values set locally keep their C# type; records fetched by a query hold what the server returns
// (string, bool, long or double). SaveAsync inserts a new record (new ObjectId) or, once the object
// has an ObjectId, writes only the keys changed since the last save into the stored record.
// The store is written at call time; the callback (and ObjectId) arrive on the next engine frame.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace NCMB
{
    public class NCMBObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> data = new Dictionary<string, object>();
        internal readonly HashSet<string> dirty = new HashSet<string>();

        public NCMBObject(string className) { this.className = className; }

        public string ObjectId { get; set; }

        public object this[string key]
        {
            get
            {
                if (!data.TryGetValue(key, out object value))
                    throw new KeyNotFoundException("this " + className + " record has no value for " + key);
                return value;
            }
            set
            {
                NCMBStore.ToNode(value); // rejects types the backend cannot hold
                data[key] = value;
                dirty.Add(key);
            }
        }

        public bool ContainsKey(string key) => data.ContainsKey(key);

        public void Add(string key, object value)
        {
            if (data.ContainsKey(key)) throw new ArgumentException("this " + className + " record already has a value for " + key);
            this[key] = value;
        }

        public void SaveAsync() => Save(null, null);

        public void SaveAsync(NCMBCallback callback) => Save(callback, null);

        // Server-side checks before a write (users: required fields, unique userName).
        internal virtual NCMBException Validate(JsonArray records, string objectId, bool insert) => null;

        internal void Save(NCMBCallback callback, Action onSuccess)
        {
            bool insert = ObjectId == null;
            string id = insert ? NCMBStore.NewObjectId() : ObjectId;
            NCMBException error = null;
            NCMBException ioError = NCMBStore.Run(() =>
            {
                JsonObject root = NCMBStore.Load();
                JsonArray records = NCMBStore.Records(root, className);
                JsonObject rec = insert ? new JsonObject { ["objectId"] = id } : NCMBStore.FindById(records, id);
                if (rec == null) { error = new NCMBException("E404001", "no " + className + " record with id " + id); return; }
                error = Validate(records, id, insert);
                if (error != null) return;
                foreach (string key in insert ? (IEnumerable<string>)data.Keys : dirty)
                    rec[key] = NCMBStore.ToNode(data[key]);
                if (insert) records.Add(rec);
                NCMBStore.Write(root);
            });
            error = error ?? ioError;
            if (error == null) dirty.Clear();
            StubEngine.Engine.Post(() =>
            {
                if (error == null)
                {
                    ObjectId = id;
                    onSuccess?.Invoke();
                }
                callback?.Invoke(error);
            });
        }

        // A record as the server returns it (users never get their password back).
        internal static NCMBObject FromRecord(string className, JsonObject rec)
        {
            NCMBObject obj = className == "user" ? new NCMBUser() : new NCMBObject(className);
            foreach (KeyValuePair<string, JsonNode> pair in rec)
            {
                if (pair.Key == "objectId") obj.ObjectId = NCMBStore.FromNode(pair.Value) as string;
                else if (!(className == "user" && pair.Key == "password")) obj.data[pair.Key] = NCMBStore.FromNode(pair.Value);
            }
            return obj;
        }
    }
}
