// Stand-in for NCMB.NCMBUser (NIFCLOUD mobile backend SDK): an account record of class "user"
// (keys "userName", "password" and any custom fields). SignUpAsync inserts the user, or updates it
// when it already has an ObjectId (e.g. renaming CurrentUser); a userName held by another user gives
// E409001, a new user without userName or password E400002. On success the user becomes CurrentUser.
// LogInAsync fails with E401002 for an unknown name or wrong password; LogOutAsync clears CurrentUser.
// Store work happens at call time; CurrentUser changes and callbacks run on the next engine frame.
using System.Text.Json.Nodes;

namespace NCMB
{
    public class NCMBUser : NCMBObject
    {
        public NCMBUser() : base("user") { }

        public static NCMBUser CurrentUser { get; private set; }

        public string UserName
        {
            get => data.TryGetValue("userName", out object v) ? v as string : null;
            set => this["userName"] = value;
        }

        public string Password
        {
            set => this["password"] = value;
        }

        public void SignUpAsync(NCMBCallback callback) => Save(callback, () => CurrentUser = this);

        internal override NCMBException Validate(JsonArray records, string objectId, bool insert)
        {
            if (insert && (string.IsNullOrEmpty(UserName) || !(data.TryGetValue("password", out object pw) && pw is string p && p.Length > 0)))
                return new NCMBException("E400002", "a new user needs both a name and a password");
            if (!insert && !dirty.Contains("userName")) return null;
            foreach (JsonNode node in records)
                if (node is JsonObject rec && NCMBStore.FromNode(rec["userName"]) as string == UserName
                    && NCMBStore.FromNode(rec["objectId"]) as string != objectId)
                    return new NCMBException("E409001", "another user already has the name " + UserName);
            return null;
        }

        public static void LogInAsync(string name, string password, NCMBCallback callback)
        {
            NCMBUser user = null;
            NCMBException error = NCMBStore.Run(() =>
            {
                foreach (JsonNode node in NCMBStore.Records(NCMBStore.Load(), "user"))
                    if (node is JsonObject rec && NCMBStore.FromNode(rec["userName"]) as string == name
                        && NCMBStore.FromNode(rec["password"]) as string == password)
                        user = (NCMBUser)FromRecord("user", rec);
            });
            if (error == null && user == null)
                error = new NCMBException("E401002", "no user has this name and password");
            StubEngine.Engine.Post(() =>
            {
                if (error == null) CurrentUser = user;
                callback?.Invoke(error);
            });
        }

        public static void LogOutAsync(NCMBCallback callback)
        {
            StubEngine.Engine.Post(() =>
            {
                CurrentUser = null;
                callback?.Invoke(null);
            });
        }
    }
}
