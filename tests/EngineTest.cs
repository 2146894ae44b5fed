/*
 * Base class for engine-driven xUnit tests. Make records each GameObject it creates so that
 * Dispose can destroy it after the test. Run advances the engine in fixed 0.1-second steps, and
 * SetSerialized writes a private instance field by reflection. Test parallelization is off for the
 * whole assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    private readonly List<GameObject> created = new List<GameObject>();

    protected static string ShippedContent
    {
        get { return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "content.xml")); }
    }

    protected GameObject Make(string name)
    {
        GameObject gameObject = new GameObject(name);
        created.Add(gameObject);
        return gameObject;
    }

    protected static void Run(float seconds)
    {
        // Steps continue until the running total reaches seconds, so a remainder costs a whole
        // step: Run(0.25f) takes three steps, which is 0.3 seconds.
        for (float time = 0; time < seconds; time += 0.1f)
        {
            Engine.Step(0.1f);
        }
    }

    protected static void SetSerialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    public void Dispose()
    {
        foreach (GameObject gameObject in created)
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
    }
}
