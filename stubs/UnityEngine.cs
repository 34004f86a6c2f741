// Stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts,
// the example and the Camera Transitions stand-in call, and a player loop that runs frames in
// Unity's order. It draws nothing and reads no input; AudioSource prints the clip it plays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Random
{
    static System.Random random = new System.Random();

    public static float value => (float)random.NextDouble();

    public static int Range(int min, int max) => random.Next(min, max);

    /// <summary>
    /// Never returns max, since NextDouble stays below 1, while Unity's float Range can return max.
    /// </summary>
    public static float Range(float min, float max) => min + (max - min) * value;
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

    public static float Floor(float f) => MathF.Floor(f);
}

public static class Time
{
    public static float deltaTime;
    public static float time;
}

public record struct Vector2(float x, float y)
{
    public float x = x;
    public float y = y;
    public static Vector2 zero = new Vector2(0, 0);
    public static Vector2 one = new Vector2(1, 1);

    public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
}

public record struct Vector3(float x, float y, float z)
{
    public float x = x;
    public float y = y;
    public float z = z;
    public static Vector3 zero = new Vector3(0, 0, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public float r = r;
    public float g = g;
    public float b = b;
    public float a = a;
    public static Color red = new Color(1, 0, 0);
    public static Color green = new Color(0, 1, 0);
    public static Color blue = new Color(0, 0, 1);
    public static Color white = new Color(1, 1, 1);
}

public class HideInInspector : Attribute
{
}

public class Object
{
    public string name;

    /// <summary>
    /// Checks only each object's own activeSelf, so an object under an inactive parent is still
    /// found, unlike in Unity.
    /// </summary>
    public static T FindObjectOfType<T>() => PlayerLoop.Find<T>().FirstOrDefault();
}

public class GameObject : Object
{
    internal List<Component> components = new List<Component>();
    public bool activeSelf = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        PlayerLoop.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// No OnDisable is sent here, and OnEnable goes only to behaviours already awake, even disabled
    /// ones; Unity sends OnDisable and wakes new behaviours at once.
    /// </summary>
    public void SetActive(bool value)
    {
        bool enabling = value && !activeSelf;
        activeSelf = value;
        foreach (Behaviour behaviour in components.OfType<Behaviour>().Where(b => enabling && b.awake))
        {
            behaviour.Message("OnEnable");
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    /// <summary>
    /// Includes inactive objects, which Unity's default leaves out.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => PlayerLoop.objects.Where(o => o.transform.IsChildOf(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();

    public void SendMessage(string methodName) => gameObject.components.ForEach(c => c.Message(methodName));

    internal void Message(string methodName) => GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    /// <summary>
    /// Keeps localPosition, so the world position moves; Unity keeps the world position by default.
    /// </summary>
    public void SetParent(Transform parent) => this.parent = parent;

    public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool awake;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);
}

public record WaitForSeconds(float seconds);

public class WaitForEndOfFrame
{
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;

    /// <summary>
    /// Any enabled camera counts; Unity takes only one tagged MainCamera.
    /// </summary>
    public static Camera main => PlayerLoop.Find<Camera>().FirstOrDefault(c => c.enabled);
}

public class AudioClip : Object
{
    public float length;

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;

    public void Play() => Console.WriteLine("plays " + clip.name + (loop ? " (looping)" : ""));
}

public class CanvasGroup : Behaviour
{
    public float alpha = 1;
}

public class SpriteRenderer : Component
{
    public Color color = Color.white;
}

// Runs the scene's frames in Unity's order, and clears the scene as loading another does.
public static class PlayerLoop
{
    internal static List<GameObject> objects = new List<GameObject>();
    record Routine(IEnumerator routine, int frame, float time);
    static List<Routine> routines = new List<Routine>();
    static int frameCount;

    internal static IEnumerable<T> Find<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>();

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add(new Routine(routine, frameCount, Time.time));
        }
    }

    public static void RunFrame(float deltaTime)
    {
        frameCount++;
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        List<Behaviour> fresh = Find<Behaviour>().Where(b => !b.awake).ToList();
        foreach (Behaviour behaviour in fresh)
        {
            behaviour.awake = true;
            behaviour.Message("Awake");
            behaviour.Message("OnEnable");
        }
        fresh.ForEach(b => b.Message("Start"));
        Find<Behaviour>().Where(b => b.enabled).ToList().ForEach(b => b.Message("Update"));
        // The waits are read before any routine resumes, so a routine resumed now waits its next yield anew.
        ResumeWhere(r => r.routine.Current is not WaitForEndOfFrame && r.frame < frameCount && (r.routine.Current is not WaitForSeconds w || Time.time >= r.time + w.seconds - 0.0001f));
        ResumeWhere(r => r.routine.Current is WaitForEndOfFrame);
    }

    static void ResumeWhere(Func<Routine, bool> due)
    {
        foreach (Routine r in routines.Where(due).ToList())
        {
            routines.Remove(r);
            Resume(r.routine);
        }
    }

    public static void Clear()
    {
        objects.Clear();
        routines.Clear();
        frameCount = 0;
        Time.time = 0;
    }
}
