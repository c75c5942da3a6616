// The start program: does the engine's part. Loads scene Title from the scene table, then reads one
// command a line from standard input and runs one frame after each (see README.md for the commands).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StubEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The scene table is installed before Title loads, and one frame runs before any command
        // is read, so the first command meets a scene that has already been through a frame.
        SceneTable.Boot("Title");
        Engine.Frame();
        string line;
        // ReadLine gives null at the end of input, which ends the loop the same way quit or exit
        // does.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without running a frame.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit" || line == "exit") break;
            // A failing command prints its message after "! " and the loop goes on. The inner
            // exception is preferred because calls made through reflection wrap what they throw,
            // so the message shown is the game code's own.
            try { Commands.Run(line); }
            catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
            // The frame runs after every command, failed or not, so each line advances at least
            // one frame beyond what the command ran itself.
            Engine.Frame();
        }
    }
}

// The typed commands, shared by the host and the tests.
public static class Commands
{
    public static void Run(string line)
    {
        // The line is trimmed and not empty, so a[0] always exists. A missing argument throws
        // IndexOutOfRange, which the loop prints like any other failure.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "wait": Engine.RunSeconds(F(a[1])); return;
            case "drag":
                var points = new System.Collections.Generic.List<Vector2>();
                // Numbers after the target are taken in pairs. A trailing "hold" or a lone
                // leftover word is never read as a coordinate. Example: "drag CanoePlayer 0 -3 1
                // -3 hold" gives the points (0,-3) and (1,-3) and sets hold.
                for (int i = 2; i + 1 < a.Length; i += 2) points.Add(new Vector2(F(a[i]), F(a[i + 1])));
                Drag(a[1], points, a[a.Length - 1] == "hold"); return;
            // held is the pointer data kept by the last drag that ended in "hold", so the drop
            // ends at the last position it reached.
            case "drop": ((IEndDragHandler)Find(a[1])).OnEndDrag(held); return;
            case "hit": Hit(a[1], a[2], a.Length > 3 ? a[3] : ""); return;
            case "key":
                // Key names match without regard to case. The key is down for one frame and
                // released before the loop's own frame.
                var k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Input.Press(k); Engine.Frame(); Input.Release(k); return;
            case "touch": Input.Touch(F(a[1]), F(a[2])); return;
            case "release": Input.EndTouch(); return;
            // Everything after the member is joined back with single spaces, so a string value may
            // hold spaces.
            case "set": Set(a[1], string.Join(" ", a, 2, a.Length - 2)); return;
            case "texts":
                foreach (var t in Engine.FindAll<Text>()) Console.WriteLine(t.gameObject.name + ": " + t.text);
                return;
            case "prefs":
                // The string is tried first; a null default means no string is stored. Then the
                // int is tried, with int.MinValue as the not-an-int marker. Failing both, the
                // float is printed in invariant culture.
                Console.WriteLine(PlayerPrefs.HasKey(a[1])
                    ? PlayerPrefs.GetString(a[1], null) ?? PlayerPrefs.GetInt(a[1], int.MinValue) switch
                    {
                        int.MinValue => PlayerPrefs.GetFloat(a[1]).ToString(CultureInfo.InvariantCulture),
                        var i => i.ToString()
                    }
                    : a[1] + " is not set");
                return;
            case "scene": Console.WriteLine(Engine.ActiveScene); return;
        }
        // Any other word is read as Spec.Method followed by arguments, split at the last dot.
        // Example: "Title.OnClick" calls OnClick with no arguments on the first active Title.
        int dot = a[0].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("unknown command: " + a[0]);
        var target = Find(a[0].Substring(0, dot));
        string name = a[0].Substring(dot + 1);
        // The first public instance method with that name and that number of arguments wins. Each
        // word is converted to its parameter type by Parse.
        foreach (var m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            var ps = m.GetParameters();
            if (m.Name != name || ps.Length != a.Length - 1) continue;
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) args[i] = Parse(a[i + 1], ps[i].ParameterType);
            object r = m.Invoke(target, args);
            // A returned IEnumerator is started as a coroutine on the target instead of being
            // printed. Any other non-void result is printed after "= ".
            if (r is System.Collections.IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e);
            else if (m.ReturnType != typeof(void)) Console.WriteLine("= " + r);
            return;
        }
        throw new ArgumentException("no public method " + name + " with " + (a.Length - 1) + " arguments on " + target.GetType().Name);
    }

    // "Type" is the first active component of that type; "Type@Object" the one on the object of that name.
    public static Component Find(string spec)
    {
        string typeName = spec, objName = null;
        int at = spec.IndexOf('@');
        // Example: "Text@StartText" splits into the type name Text and the object name StartText.
        if (at >= 0) { typeName = spec.Substring(0, at); objName = spec.Substring(at + 1); }
        var type = TypeOf(typeName);
        // A subclass also matches the type. When several components match, the order of FindAll
        // decides which one is returned.
        foreach (var c in Engine.FindAll<Component>())
            if (type.IsInstanceOfType(c) && (objName == null || c.gameObject.name == objName)) return c;
        throw new ArgumentException("no active " + spec + " in scene " + Engine.ActiveScene);
    }

    public static Type TypeOf(string name)
    {
        // The game assembly (the one holding Title) is searched before the engine assembly, so a
        // game type hides an engine type with the same short name.
        foreach (var asm in new[] { typeof(Title).Assembly, typeof(GameObject).Assembly })
            foreach (var t in asm.GetTypes())
                if (t.Name == name) return t;
        throw new ArgumentException("no type " + name);
    }

    private static void Set(string spec, string value)
    {
        int dot = spec.LastIndexOf('.');
        var target = Find(spec.Substring(0, dot));
        string member = spec.Substring(dot + 1);
        // A public property is preferred. Failing that, a field of any visibility is set, so
        // private serialized fields can be changed too.
        var p = target.GetType().GetProperty(member);
        if (p != null) { p.SetValue(target, Parse(value, p.PropertyType)); return; }
        var f = target.GetType().GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (f == null) throw new ArgumentException("no member " + member);
        f.SetValue(target, Parse(value, f.FieldType));
    }

    private static PointerEventData held; // the pointer of a drag still held

    // Begin-drag at the first point, then five drag events along each leg to the next point.
    private static void Drag(string spec, System.Collections.Generic.List<Vector2> points, bool hold)
    {
        var target = Find(spec);
        // The press position and the current position both start at the first point.
        var data = new PointerEventData { position = points[0], pressPosition = points[0] };
        ((IBeginDragHandler)target).OnBeginDrag(data);
        Engine.Frame();
        // Each leg takes five steps, at 0.2, 0.4, 0.6, 0.8 and 1.0 of its length, with a frame
        // after each. A drag over n points therefore runs 1 + 5(n-1) frames. Example: from (0,0)
        // to (10,0) the positions are x 2, 4, 6, 8 and 10.
        for (int k = 1; k < points.Count; k++)
            for (int i = 1; i <= 5; i++)
            {
                data.position = Vector2.Lerp(points[k - 1], points[k], i / 5f);
                ((IDragHandler)target).OnDrag(data);
                Engine.Frame();
            }
        // With hold set, no end-drag is sent; the data waits in held for a later drop.
        if (hold) held = data; else ((IEndDragHandler)target).OnEndDrag(data);
    }

    // Raises the contact the engine would when the bodies of NAME and OTHER meet; of several active
    // objects named NAME, the one nearest OTHER is the one it meets.
    public static void Hit(string name, string other, string kind)
    {
        // OTHER is found first so that NAME can be chosen as the object nearest to OTHER's
        // position.
        var b = Body(other, kind);
        var a = Body(name, kind, b.transform.position);
        // Both sides get the event, first a with b and then b with a.
        foreach (var (self, with) in new[] { (a, b), (b, a) })
        {
            // The message carries the other side's collider; an object without one is given a
            // BoxCollider2D.
            var col = with.GetComponent<Collider2D>() ?? with.AddComponent<BoxCollider2D>();
            // "collision" sends OnCollisionEnter2D with an empty Collision2D. "exit" and "stay"
            // send those trigger messages, and any other kind, including "", sends
            // OnTriggerEnter2D.
            if (kind == "collision") Engine.Raise(self, "OnCollisionEnter2D", new Collision2D());
            else Engine.Raise(self, kind == "exit" ? "OnTriggerExit2D" : kind == "stay" ? "OnTriggerStay2D" : "OnTriggerEnter2D", col);
        }
    }

    // The active object of that name; for an exit also one just deactivated (the engine then raises
    // the exit of its contacts).
    private static GameObject Body(string name, string kind, Vector3? near = null)
    {
        // Inactive objects are searched only for an exit, and only when no active object has that
        // name.
        var gone = kind == "exit" && !Engine.FindAll<Transform>().Exists(t => t.name == name) ? Engine.FindAll<Transform>(true).Find(t => t.name == name) : null;
        if (gone != null) return gone.gameObject;
        var all = Engine.FindAll<Transform>().FindAll(t => t.name == name);
        // With no position to compare, or fewer than two active matches, the choice is left to
        // GameObject.Find.
        if (near == null || all.Count < 2) return GameObject.Find(name);
        // The nearest by distance wins; on a tie, FindAll's order decides.
        return all.OrderBy(t => (t.position - near.Value).magnitude).First().gameObject;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any system locale.
    /// </summary>
    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    private static object Parse(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(float)) return F(s);
        if (t == typeof(bool)) return bool.Parse(s);
        // Enum names match without regard to case.
        if (t.IsEnum) return Enum.Parse(t, s, true);
        // The word names an object, and that object's component of the parameter type is passed.
        if (typeof(Component).IsAssignableFrom(t)) return Find(t.Name + "@" + s); // e.g. the Button tapped
        throw new ArgumentException("cannot pass " + t.Name);
    }
}
