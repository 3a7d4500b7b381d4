// Stand-in for the CoroutineManager plug-in: coroutines that belong to no object, stepped once a
// frame and waiting in scaled game time, each of which can be paused and resumed.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CoroutineBase
{
    internal readonly IEnumerator routine;
    internal float resumeAt;
    internal int steppedInFrame;

    public bool isPaused { get; private set; }

    internal CoroutineBase(IEnumerator routine) { this.routine = routine; }

    public void Pause() { isPaused = true; }

    public void Resume() { isPaused = false; }

    /// <summary>Runs the routine to its next yield; false once it has ended.</summary>
    internal bool Step()
    {
        if (!Engine.Advance(routine, "a coroutine")) return false;
        CoroutineManager.WaitForSeconds wait = routine.Current as CoroutineManager.WaitForSeconds;
        resumeAt = wait == null ? Time.time : Time.time + wait.seconds;
        steppedInFrame = Time.frameCount;
        return true;
    }
}

public static class CoroutineManager
{
    static readonly List<CoroutineBase> running = new List<CoroutineBase>();

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    static CoroutineManager()
    {
        Engine.afterUpdate += Tick;
        Engine.onReset += DestroyAllCoroutines;
    }

    /// <summary>Runs the routine to its first yield at once, as Unity's own coroutines start.</summary>
    public static CoroutineBase StartCoroutine(IEnumerator routine)
    {
        CoroutineBase coroutine = new CoroutineBase(routine);
        if (coroutine.Step()) running.Add(coroutine);
        return coroutine;
    }

    public static void DestroyAllCoroutines() { running.Clear(); }

    /// <summary>Any yield resumes on a later frame; a wait only once game time reaches its end.</summary>
    static void Tick()
    {
        foreach (CoroutineBase coroutine in running.ToList())
        {
            if (!running.Contains(coroutine) || coroutine.isPaused) continue;
            if (coroutine.steppedInFrame == Time.frameCount || coroutine.resumeAt > Time.time + 0.0001f) continue;
            if (!coroutine.Step()) running.Remove(coroutine);
        }
    }
}
