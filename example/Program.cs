// The start: plays the Unity player's part. It registers the scenes, loads scene 0, runs frames of
// 1/60 s and hands typed input to the scripts, one command a line on stdin.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float Frame = 1f / 60f;

    public static int Main(string[] args)
    {
        switch (args.Length > 0 ? args[0] : "")
        {
            case "benchmark": Examples.Benchmark(args.Length > 1 ? int.Parse(args[1]) : 0); return 0;
            case "postfx": Examples.PostFx(); return 0;
            case "json": Examples.Json(); return 0;
            case "wheel": Examples.RegisterWheel(); break;
            default: Scenes.Register(); break;
        }
        Engine.Start();
        string line;
        while ((line = Console.In.ReadLine()) != null) Run(line.Trim());
        return 0;
    }

    static void Run(string line)
    {
        string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return;
        switch (p[0])
        {
            case "wait":
                int frames = (int)Math.Round(float.Parse(p[1], CultureInfo.InvariantCulture) / Frame);
                for (int i = 0; i < frames; i++) Engine.Step(Frame);
                break;
            case "tap": Tap(string.Join(" ", p.Skip(1))); break;
            case "press": Input.PressKey(Enum.Parse<KeyCode>(p[1], true)); break;
            case "release": Input.ReleaseKey(Enum.Parse<KeyCode>(p[1], true)); break;
            case "touch": Input.Touch(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture)); break;
            case "untouch": Input.Untouch(); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static void Tap(string name)
    {
        foreach (GameObject root in Engine.Roots())
            foreach (Button b in root.GetComponentsInChildren<Button>())
                if (b.gameObject.name == name && b.Press()) return;
        Console.WriteLine("tap: no active button " + name);
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject root in Engine.Roots()) Show(root.transform);
        foreach (string label in GUI.Labels) Console.WriteLine("label " + label);
        Examples.ShowWheel();
    }

    static void Show(Transform t)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf) return;
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Image image = go.GetComponent<Image>();
        if (text && text.enabled) Console.WriteLine(go.name + ": " + text.text);
        if (button && button.enabled) Console.WriteLine("[" + go.name + "]" + (button.interactable ? " " : " disabled ") + Hex(button.colors.normalColor));
        else if (image && image.enabled && (image.color.r < 1f || image.color.g < 1f || image.color.b < 1f)) Console.WriteLine(go.name + " " + Hex(image.color));
        foreach (Transform child in t) Show(child);
    }

    static string Hex(Color c)
    {
        Color32 c32 = c;
        return "#" + c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
    }
}
