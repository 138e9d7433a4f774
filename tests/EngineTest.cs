using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and empty PlayerPrefs (in a file of its own), and builds in code the
/// objects a scene would hold.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "standin-tests", Guid.NewGuid() + ".json");
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.Android;
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    public void Dispose()
    {
        Engine.Reset();
        File.Delete(PlayerPrefs.FilePath);
    }

    /// <summary>
    /// The component on a new object, not yet active, with each public engine field it leaves empty (objects, UI,
    /// cameras, audio, materials) filled with a fresh object named as the field, as a scene would hand them in.
    /// Activate it with SetActive(true) once the test has set what it needs.
    /// </summary>
    protected static T Make<T>(string name = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        Fill(c);
        return c;
    }

    protected static void Fill(object target)
    {
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.GetValue(target) == null && Fresh(f.FieldType, f.Name) is object value) f.SetValue(target, value);
    }

    static object Fresh(Type t, string name)
    {
        if (t == typeof(GameObject)) return new GameObject(name);
        if (t == typeof(Transform)) return new GameObject(name).transform;
        if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract)
            return new GameObject(name).AddComponent(t);
        if (t == typeof(Material)) return new Material { name = name };
        if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
        if (t == typeof(AudioClip)) return new AudioClip { name = name };
        return null;
    }

    /// <summary>A new active object with the given name, tag and components, as a scene would hold it.</summary>
    protected static GameObject Obj(string name, string tag = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (tag != null) go.tag = tag;
        return go;
    }

    protected static void NoScriptErrors() => Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors.Select(e => e.ToString())));
}
