/*
 * Runs each callback once, on the first Update at which Time.time has reached its due time. The
 * first call to In creates a GameObject carrying the single TimerUtil, and the due time is fixed
 * then as Time.time + seconds. In(0.5f, f) at time 2.0 fires on the first frame at or after 2.5.
 */
using System.Collections.Generic;
using UnityEngine;

// Runs callbacks once, after a delay counted in engine frames by its own behaviour's Update.
public class TimerUtil : MonoBehaviour
{
    public delegate void Callback();

    static TimerUtil s_instance;
    readonly List<KeyValuePair<float, Callback>> m_timers = new List<KeyValuePair<float, Callback>>();

    public static void In(float seconds, Callback callback)
    {
        if (s_instance == null)
            s_instance = new GameObject("TimerUtil").AddComponent<TimerUtil>();
        s_instance.m_timers.Add(new KeyValuePair<float, Callback>(Time.time + seconds, callback));
    }

    void Update()
    {
        // Due timers are collected and removed before any is called, so a callback may add timers
        // without disturbing this pass; a timer it adds waits at least until the next Update.
        List<KeyValuePair<float, Callback>> due = m_timers.FindAll(timer => timer.Key <= Time.time);
        m_timers.RemoveAll(timer => timer.Key <= Time.time);
        foreach (KeyValuePair<float, Callback> timer in due)
            timer.Value();
    }
}
