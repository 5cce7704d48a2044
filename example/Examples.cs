// The vendored examples and library code, run on their own: Benchmark03, ExampleWheelController,
// MaterialFactory and JsonHelper.
using System;
using System.IO;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.PostProcessing;

static class Examples
{
    public static void Benchmark(int spawnType)
    {
        Engine.RegisterScene(0, "Benchmark", () =>
        {
            Benchmark03 benchmark = Build.Go("Benchmark").AddComponent<Benchmark03>();
            benchmark.SpawnType = spawnType;
            benchmark.TheFont = new Font("Arial") { material = new Material(Shader.Find("Custom/VertexColor")) { name = "Arial Material" } };
        });
        Engine.Start();
        Engine.Step(1f / 60f);
        foreach (GameObject root in Engine.Roots())
        {
            TextMeshPro tmp = root.GetComponent<TextMeshPro>();
            TextMesh mesh = root.GetComponent<TextMesh>();
            if (tmp) Console.WriteLine("TextMeshPro " + tmp.text + " size " + tmp.fontSize + " " + tmp.color + " " + tmp.alignment);
            if (mesh) Console.WriteLine("TextMesh " + mesh.text + " size " + mesh.fontSize + " " + mesh.color + " " + mesh.anchor
                + " font " + mesh.font.name + " material " + mesh.GetComponent<Renderer>().sharedMaterial.name);
        }
    }

    public static void RegisterWheel()
    {
        Engine.RegisterScene(0, "Wheel", () =>
        {
            GameObject wheel = Build.Go("Wheel", null, typeof(Rigidbody));
            ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
            controller.acceleration = 20f;
            controller.motionVectorRenderer = Build.Go("MotionVectors", null, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            controller.motionVectorRenderer.sharedMaterial = new Material(Shader.Find("Custom/VertexColor"));
        });
    }

    public static void ShowWheel()
    {
        ExampleWheelController wheel = UnityEngine.Object.FindObjectOfType<ExampleWheelController>();
        if (wheel)
            Console.WriteLine("wheel angular velocity " + wheel.GetComponent<Rigidbody>().angularVelocity.x.ToString("0.00")
                + " _MotionAmount " + wheel.motionVectorRenderer.material.GetFloat("_MotionAmount").ToString("0.000"));
    }

    public static void PostFx()
    {
        MaterialFactory factory = new MaterialFactory();
        Material[] materials = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Shaders"), "*.shader")
            .Select(f => File.ReadLines(f).First().Split('"')[1]).OrderBy(n => n).Select(factory.Get).ToArray();
        foreach (Material m in materials) Console.WriteLine(m.name + " (" + m.shader.name + ")" + (factory.Get(m.shader.name) == m ? " cached" : ""));
        try { factory.Get("Hidden/Missing"); }
        catch (ArgumentException e) { Console.WriteLine(e.Message); }
        factory.Dispose();
        Engine.Step(1f / 60f);
        foreach (Material m in materials) Console.WriteLine(m.shader.name + (m ? " alive" : " destroyed"));
    }

    public static void Json()
    {
        AEPassedLevel[] levels = { new AEPassedLevel { levelId = 0, pSystem = 0, score = 120 }, new AEPassedLevel { levelId = 1, pSystem = 0, score = 80 } };
        string json = JsonHelper.ToJson(levels);
        Console.WriteLine(json);
        Console.WriteLine(JsonHelper.ToJson(levels, true));
        foreach (AEPassedLevel l in JsonHelper.FromJson<AEPassedLevel>(json))
            Console.WriteLine("level " + l.levelId + " system " + l.pSystem + " score " + l.score);
    }
}
