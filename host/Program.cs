// The start: what the Unity player does with the game's scene. It creates the object holding
// GameManager (whose Awake boots the game), then runs frames and reads commands from standard input:
//   wait S                     run S simulated seconds of frames
//   call OBJECT METHOD [ARGS]  invoke a method of a component of that active object, then run a frame
//   show [OBJECT]              print the active objects under UIRoot (or OBJECT) as a tree
//   pause / resume             send OnApplicationPause(true/false)
//   click X Y                  press the left button at that screen point for a frame, then release it
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        new GameObject("GameManager").AddComponent<GameManager>();
        Player.Run(0.5f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait": Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray()); Player.Frame(); break;
            case "show": Show(words.Length > 1 ? Find(words[1]) : Find("UIRoot"), 0); break;
            case "pause": Player.Pause(true); Player.Frame(); break;
            case "resume": Player.Pause(false); Player.Frame(); break;
            case "click": Click(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture))); break;
            default: Console.WriteLine("! commands: wait S | call OBJECT METHOD [ARGS] | show [OBJECT] | pause | resume | click X Y"); break;
        }
    }

    /// <summary>A finger's tap: the left button down at that point for a frame, then up; the pointer stays there.</summary>
    static void Click(Vector2 point)
    {
        Input.SetMouseButton(0, true, point);
        Player.Frame();
        Input.SetMouseButton(0, false, point);
        Player.Frame();
    }

    /// <summary>The active object of that name (or that name + "(Clone)"); "Name#2" is the second of that name, "A/B" a path.</summary>
    static GameObject Find(string spec)
    {
        var parts = spec.Split('/');
        var hash = parts[0].Split('#');
        int nth = hash.Length > 1 ? int.Parse(hash[1]) : 1;
        var matches = Player.SceneObjects().Where(g => g.activeInHierarchy && (g.name == hash[0] || g.name == hash[0] + "(Clone)")).ToList();
        if (matches.Count < nth) throw new ArgumentException("no active object " + spec);
        var go = matches[nth - 1];
        foreach (var part in parts.Skip(1))
            go = (go.transform.Find(part) ?? throw new ArgumentException("no child " + part + " in " + spec)).gameObject;
        return go;
    }

    static void Call(GameObject go, string method, string[] args)
    {
        foreach (var c in go.GetComponents<Component>())
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && !x.IsGenericMethod && x.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == args.Length);
            if (m == null) continue;
            int i = 0;
            var values = m.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData)
                ? new PointerEventData(EventSystem.current) { position = Input.mousePosition }
                : Convert(args[i++], p.ParameterType)).ToArray();
            try { m.Invoke(c, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        throw new ArgumentException($"no method {method} with {args.Length} argument(s) on {go.name}");
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        var parts = new List<string> { go.name };
        foreach (var t in go.GetComponents<Text>()) parts.Add($"Text(\"{t.text.Replace("\n", "\\n")}\"{(t.enabled ? "" : " disabled")})");
        foreach (var i in go.GetComponents<Image>())
            parts.Add($"Image({(i.enabled ? "on" : "off")} a={i.color.a:0.##}{(i.raycastTarget ? " ray" : "")} {(i.sprite != null ? i.sprite.name : "-")})");
        Console.WriteLine(new string(' ', depth * 2) + string.Join(" ", parts));
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }
}
