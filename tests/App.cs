using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One app run a test: the game and the stand-ins start from their first state, as a new process would.</summary>
static class App
{
    public static StringWriter Output;

    public static string Start(string folder = null, Action setup = null)
    {
        var assemblies = new[] { typeof(GameController).Assembly, typeof(Engine).Assembly, typeof(Commands).Assembly };
        foreach (Type type in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.Name.Contains('<')))
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer == null) continue;
            // Reflection won't run a type initializer twice; a call from IL does.
            var init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = init.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            init.Invoke(null, null);
        }
        UnityEngine.Random.InitState(7);
        Output = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(Output));
        folder ??= Directory.CreateTempSubdirectory("runner").FullName;
        Application.persistentDataPath = folder;
        setup?.Invoke();
        Commands.Start(folder);
        return folder;
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    public static GameController Game => Object.FindObjectOfType<GameController>();
    public static Transform Runner => Object.FindObjectOfType<MyPlayer>().transform;
    public static bool Logged(string text) => Output.ToString().Contains(text);

    /// <summary>Frames until what the Firebase stand-in's continuations, on other threads, have done shows.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Commands.Frames(1);
            Thread.Sleep(2);
        }
        Assert.True(condition());
    }

    /// <summary>A pooled item of the tag, standing still just ahead of the runner.</summary>
    public static GameObject PlaceAhead(string tag)
    {
        GameObject item = Object.FindObjectOfType<ObjectPooler>().GetPooledObject(tag);
        item.GetComponent<Obstacle>()?.SetPattern(0);
        item.transform.position = Runner.position + new Vector3(0, 0, 1.5f);
        item.SetActive(true);
        return item;
    }

    public static void Crash()
    {
        PlaceAhead("Obstacle");
        Run("frames 15");
    }
}
