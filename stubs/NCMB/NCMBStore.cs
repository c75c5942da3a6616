// Stand-in for the NIFCLOUD mobile backend server behind the NCMB SDK: every class's records live in
// one JSON file, read and written on each call. Path: env NCMB_DATA, else "ncmb_data.json" beside the
// prefs file (directory of env GAME_PREFS, else the user's home). Format:
// { "className": [ { "objectId": "...", "key": value, ... }, ... ], ... }; users are class "user".
// Numbers read back as long (no '.', 'e' or 'E' in the JSON text) or double, as the real SDK gives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NCMB
{
    internal static class NCMBStore
    {
        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("NCMB_DATA");
                if (!string.IsNullOrEmpty(path)) return path;
                string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
                string dir = string.IsNullOrEmpty(prefs)
                    ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)
                    : Path.GetDirectoryName(Path.GetFullPath(prefs));
                return Path.Combine(dir, "ncmb_data.json");
            }
        }

        internal static JsonObject Load()
        {
            string path = FilePath;
            if (!File.Exists(path)) return new JsonObject();
            string text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text)) return new JsonObject();
            return JsonNode.Parse(text) as JsonObject ?? throw new JsonException("data file is not a JSON object");
        }

        internal static void Write(JsonObject root)
        {
            string path = FilePath;
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static JsonArray Records(JsonObject root, string className)
        {
            if (root[className] is JsonArray records) return records;
            records = new JsonArray();
            root[className] = records;
            return records;
        }

        internal static JsonObject FindById(JsonArray records, string objectId)
        {
            foreach (JsonNode node in records)
                if (node is JsonObject rec && FromNode(rec["objectId"]) as string == objectId) return rec;
            return null;
        }

        internal static string NewObjectId() => Guid.NewGuid().ToString("N").Substring(0, 16);

        // Runs a server call; a missing or unreadable data file is a server error (E500001).
        internal static NCMBException Run(Action call)
        {
            try { call(); return null; }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                return new NCMBException("E500001", "the data file could not be read or written (" + e.Message + ")");
            }
        }

        // Value as sent to the server. Throws for types the backend cannot hold.
        internal static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f); // shortest float text, e.g. 10.523f -> 10.523
                case double d: return JsonValue.Create(d);
                case decimal m: return JsonValue.Create(m);
                case int _: case long _: case short _: case byte _: case sbyte _: case ushort _: case uint _:
                    return JsonValue.Create(Convert.ToInt64(value));
                case ulong u: return JsonValue.Create(u);
                default: throw new ArgumentException("the backend holds no value of type " + value.GetType());
            }
        }

        // Value as the SDK hands it back from the server: string, bool, long, double or null.
        internal static object FromNode(JsonNode node)
        {
            if (node == null) return null;
            switch (node.GetValueKind())
            {
                case JsonValueKind.String: return node.GetValue<string>();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    string raw = node.ToJsonString();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0
                        && long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
                    return double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
                case JsonValueKind.Null: return null;
                default: return node.ToJsonString();
            }
        }

        internal static bool IsNumber(object v) =>
            v is long || v is int || v is double || v is float || v is decimal || v is short || v is byte
            || v is sbyte || v is ushort || v is uint || v is ulong;

        // Server-side comparison: numbers numerically, strings ordinally, bools; null if not comparable.
        internal static int? Compare(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
            if (a is bool ba && b is bool bb) return ba.CompareTo(bb);
            if (a == null && b == null) return 0;
            return null;
        }

        // Sort rank of a value's type: missing/null, numbers, strings, bools.
        internal static int TypeRank(object v) => v == null ? 0 : IsNumber(v) ? 1 : v is string ? 2 : 3;
    }
}
