// Stand-in for NCMB.NCMBQuery<T> (NIFCLOUD mobile backend SDK): a search on one data-store class,
// evaluated on the stored records. A condition on a key excludes records without that key; values
// compare as the server does (numbers numerically, strings ordinally). Order: missing < numbers <
// strings < bools, ties in insertion order; OrderBy... replaces the previous order. Limit defaults to
// 100 (1..1000). Results are read at call time and handed to the callback on the next engine frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace NCMB
{
    public class NCMBQuery<T> where T : NCMBObject
    {
        private readonly string className;
        private readonly List<(string key, bool gte, object value)> conditions = new List<(string, bool, object)>();
        private string orderKey;
        private bool orderDescending;
        private int limit = 100;

        public NCMBQuery(string className) { this.className = className; }

        public int Limit
        {
            get => limit;
            set
            {
                if (value < 1 || value > 1000) throw new ArgumentOutOfRangeException(nameof(Limit), "a query returns at least 1 and at most 1000 records");
                limit = value;
            }
        }

        public NCMBQuery<T> WhereEqualTo(string key, object value)
        {
            conditions.Add((key, false, value));
            return this;
        }

        public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
        {
            conditions.Add((key, true, value));
            return this;
        }

        public NCMBQuery<T> OrderByAscending(string key) { orderKey = key; orderDescending = false; return this; }

        public NCMBQuery<T> OrderByDescending(string key) { orderKey = key; orderDescending = true; return this; }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            List<T> result = null;
            NCMBException error = NCMBStore.Run(() =>
            {
                IEnumerable<NCMBObject> found = NCMBStore.Records(NCMBStore.Load(), className)
                    .OfType<JsonObject>().Select(rec => NCMBObject.FromRecord(className, rec)).Where(Matches);
                if (orderKey != null)
                {
                    Comparer<object> byValue = Comparer<object>.Create(CompareForOrder);
                    found = orderDescending
                        ? found.OrderByDescending(o => Value(o, orderKey), byValue)
                        : found.OrderBy(o => Value(o, orderKey), byValue);
                }
                result = found.Take(limit).Cast<T>().ToList();
            });
            StubEngine.Engine.Post(() => callback(error == null ? result : null, error));
        }

        private static object Value(NCMBObject o, string key) => o.data.TryGetValue(key, out object v) ? v : null;

        private bool Matches(NCMBObject o)
        {
            foreach ((string key, bool gte, object value) in conditions)
            {
                int? c = o.data.TryGetValue(key, out object stored) ? NCMBStore.Compare(stored, value) : null;
                if (c == null || (gte ? c < 0 : c != 0)) return false;
            }
            return true;
        }

        private static int CompareForOrder(object a, object b)
        {
            int rank = NCMBStore.TypeRank(a).CompareTo(NCMBStore.TypeRank(b));
            return rank != 0 ? rank : NCMBStore.Compare(a, b) ?? 0;
        }
    }
}
