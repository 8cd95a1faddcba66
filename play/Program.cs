// The start: loads the splash scene and feeds the game typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Host.Reset();
        Game.Register();
        SceneManager.LoadScene(0);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null) Commands.Run(line);
    }
}

// wait SECONDS | key KEYCODE | hold KEYCODE|BUTTON on|off | button NAME | axis NAME VALUE | click OBJECT METHOD [ARG] | type OBJECT TEXT | show OBJECT
// pointer OBJECT down|drag|up X Y: a touch on a UI object; cheat: the anti-cheat reports a detection
// room NAME MODE MAP TIME PLAYERS MAX [PASSWORD]: another client's room on the server, with the properties its CreateRoom gives
// remote NAME join [SKIN] | remote NAME leave | remote NAME rpc OBJECT METHOD [ARG]: another client in the current room: joins with his avatar (named NAME), leaves, or sends an RPC on OBJECT's view (ARGs: ints, vectors x,y,z or strings)
// key and button press for one frame and run that frame; click and type act at once; only wait runs time.
public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        var w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try { Do(w[0], w.Length > 1 ? w[1] : null, w.Length > 2 ? w[2] : null, line); }
        catch (Exception e) when (e is FormatException || e is ArgumentNullException) { Console.WriteLine("bad command: " + line); }
    }

    static void Do(string cmd, string a, string rest, string line)
    {
        switch (cmd)
        {
            case "wait": Host.Run(float.Parse(a, Inv)); break;
            case "key": if (Key(a, out var k)) { Host.PressKey(k); Host.Frame(); } break;
            case "hold": if (IsKey(a, out var h)) Host.HoldKey(h, rest != "off"); else Host.HoldButton(a, rest != "off"); break;
            case "button": Host.PressButton(a); Host.Frame(); break;
            case "axis": // the name may hold spaces ("Mouse Y"): the value is the last word
                var ax = (a + " " + rest).Trim(); int sp = ax.LastIndexOf(' ');
                Host.SetAxis(sp < 0 ? a : ax[..sp], float.Parse(sp < 0 ? null : ax[(sp + 1)..], Inv)); break;
            case "click": Click(a, rest); break;
            case "type":
                var field = Find(a)?.GetComponent<InputField>();
                if (field == null) Console.WriteLine("no input field " + a); else field.text = rest ?? "";
                break;
            case "show": Show(a); break;
            case "room":
                var r = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (r.Length < 7) { Console.WriteLine("bad command: " + line); break; }
                var props = new ExitGames.Client.Photon.Hashtable { { "C1", int.Parse(r[2]) }, { "C0", int.Parse(r[3]) }, { "TimeDay", int.Parse(r[4]) }, { "Password", PhotonMultiplayer.PasswordHash(r.Length > 7 ? r[7] : "") },
                    { "MaxProps", 250 }, { "CurrentProps", 0 }, { "FriendlyFire", true }, { "Buildin", true } };
                PhotonServer.AddRoom(r[1], int.Parse(r[6]), props, int.Parse(r[5]));
                break;
            case "remote": Remote(a, (rest ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
            case "pointer": Pointer(a, (rest ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
            case "cheat": CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.ReportDetection(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static void Remote(string nick, string[] w)
    {
        var p = PhotonNetwork.playerList.FirstOrDefault(x => !x.isLocal && x.name == nick);
        if (PhotonNetwork.room == null) Console.WriteLine("not in a room");
        else if (w.Length > 0 && w[0] == "join")
        {
            if (p == null) p = PhotonServer.AddPlayer(nick);
            var pos = Manager.Instance != null ? Manager.Instance.GetRandomPlayerPosition() : Vector3.zero;
            var avatar = PhotonServer.Instantiate(p, "Player", pos, Quaternion.identity, new object[] { w.Length > 1 ? int.Parse(w[1]) : 0, false });
            avatar.name = nick;
            var hp = avatar.GetComponent<PlayerHealth>();
            hp.currentHP = hp.maxHP; // what its owner's first OnPhotonSerializeView brings: full health, standing idle with the first weapon
            avatar.GetComponent<PlayerSetup>().MyAnimationsSerialiseInt = 11011110;
        }
        else if (p == null) Console.WriteLine("no remote player " + nick);
        else if (w.Length > 0 && w[0] == "leave") PhotonServer.RemovePlayer(p);
        else if (w.Length > 2 && w[0] == "rpc" && Find(w[1])?.GetComponent<PhotonView>() is PhotonView v)
            PhotonServer.Rpc(p, v, w[2], w.Skip(3).Select(RpcArg).ToArray());
        else Console.WriteLine("bad remote command: " + nick + " " + string.Join(" ", w));
    }

    // an RPC argument: an int, a vector "x,y,z" or a string
    static object RpcArg(string x) => int.TryParse(x, out int i) ? i : x.Split(',') is var v && v.Length == 3 && v.All(c => float.TryParse(c, NumberStyles.Float, Inv, out _))
        ? new Vector3(float.Parse(v[0], Inv), float.Parse(v[1], Inv), float.Parse(v[2], Inv)) : x;

    // A touch on a UI object (joystick, touch pad): pointer OBJECT down|drag|up X Y, screen position; drag also sets the delta since the last one.
    static Vector2 lastPointer;
    static void Pointer(string obj, string[] w)
    {
        var go = Find(obj);
        if (go == null || w.Length < 3) { Console.WriteLine(go == null ? "no object " + obj : "bad pointer command"); return; }
        var pos = new Vector2(float.Parse(w[1], Inv), float.Parse(w[2], Inv));
        var data = new PointerEventData(EventSystem.current) { position = pos, delta = w[0] == "drag" ? pos - lastPointer : Vector2.zero };
        lastPointer = pos;
        if (w[0] == "down") ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        else if (w[0] == "drag") ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
        else ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        Host.Frame();
    }

    static bool IsKey(string name, out KeyCode k) => Enum.TryParse(name, true, out k) && Enum.IsDefined(k) && !char.IsDigit(name[0]);

    static bool Key(string name, out KeyCode k)
    {
        if (IsKey(name ?? "", out k) || name?.Length == 1 && char.IsDigit(name[0]) && Enum.TryParse("Alpha" + name, out k)) return true;
        Console.WriteLine("unknown key " + name);
        return false;
    }

    // Active objects first, then inactive ones under an active root; NAME#N is the N-th object of that name in hierarchy order (rows of a list).
    public static GameObject Find(string name)
    {
        if (name == null) return null;
        int at = name.LastIndexOf('#'), n = 1;
        if (at > 0 && int.TryParse(name[(at + 1)..], out n)) name = name[..at]; else n = 1;
        var go = n == 1 ? GameObject.Find(name) : null;
        if (go != null) return go;
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                foreach (var c in t.GetComponentsInChildren<Transform>(true))
                    if (c.name == name && --n == 0) return c.gameObject;
        return null;
    }

    // What a UI button does: a public (or static) handler on a component of the named object (active ones first), or on the object itself (SetActive); prints what it returns.
    static void Click(string obj, string rest)
    {
        var go = Find(obj);
        if (go == null) { Console.WriteLine("no object " + obj); return; }
        var p = (rest ?? "").Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) { Console.WriteLine("click needs a method"); return; }
        string arg = p.Length > 1 ? p[1] : null;
        foreach (var c in go.GetComponents<Component>().Cast<object>().Append(go))
            foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                var ps = m.GetParameters();
                if (m.Name != p[0] || ps.Length != (arg == null ? 0 : 1)) continue;
                var args = arg == null ? new object[0] : new[] { Arg(arg, ps[0].ParameterType) };
                if (args.Length == 1 && args[0] == null) continue;
                try { var r = m.Invoke(c, args); if (m.ReturnType != typeof(void)) Console.WriteLine(obj + " " + p[0] + ": " + r); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
        Console.WriteLine("no method " + p[0] + (arg == null ? "()" : "(" + arg + ")") + " on " + obj);
    }

    static object Arg(string a, Type t)
    {
        if (t == typeof(int)) return int.TryParse(a, NumberStyles.Integer, Inv, out int i) ? i : null;
        if (t == typeof(float)) return float.TryParse(a, NumberStyles.Float, Inv, out float f) ? f : null;
        if (t == typeof(bool)) return bool.TryParse(a, out bool b) ? b : null;
        var go = Find(a);
        if (go != null && t == typeof(GameObject)) return go;
        if (go != null && typeof(Component).IsAssignableFrom(t)) { var c = go.GetComponent(t); if (c != null) return c; }
        return t == typeof(string) ? a : null;
    }

    // The object's active state, position and turn (when turned), then one line per UI part of it and its children (a graphic's colour when not white) and per sound source that played.
    static void Show(string name)
    {
        var go = Find(name);
        if (go == null) { Console.WriteLine("no object " + name); return; }
        var p = go.transform.position; var r = go.transform.eulerAngles;
        Console.WriteLine(name + (go.activeInHierarchy ? " active" : go.activeSelf ? " active under an inactive parent" : " inactive") + string.Format(Inv, " at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z)
            + (go.transform.rotation == Quaternion.identity ? "" : string.Format(Inv, " turned ({0:0.#}, {1:0.#}, {2:0.#})", r.x, r.y, r.z)));
        foreach (var t in go.GetComponentsInChildren<Transform>(true))
            foreach (var c in t.GetComponents<UIBehaviour>())
                if (c is Graphic || c is Selectable)
                {
                    string s = c.ToString();
                    if (c is Graphic g && !g.color.Equals(Color.white)) s += string.Format(Inv, " color=({0:0.##}, {1:0.##}, {2:0.##})", g.color.r, g.color.g, g.color.b);
                    if (!c.enabled && !s.EndsWith("(disabled)")) s += " (disabled)";
                    Console.WriteLine("  " + t.name + ": " + s + (t.gameObject.activeInHierarchy ? "" : " (hidden)"));
                }
        var parts = go.GetComponentsInChildren<AudioSource>(true);
        foreach (var played in AudioSource.Played.Where(x => parts.Contains(x.Source)).GroupBy(x => x.Source))
            Console.WriteLine("  " + played.Key.name + ": AudioSource played " + played.Count() + "x, last " + played.Last().Clip.name);
    }
}
