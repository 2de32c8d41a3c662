// Replacement for the global event hub, written from its callers: listeners are kept by event name,
// and Send calls each of them (none registered: nothing happens).
using System.Collections.Generic;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);

public static class vp_GlobalEvent
{
    static readonly Dictionary<string, vp_GlobalCallback> s_callbacks = new Dictionary<string, vp_GlobalCallback>();
    public static void Register(string name, vp_GlobalCallback callback) { s_callbacks.TryGetValue(name, out vp_GlobalCallback old); s_callbacks[name] = old + callback; }
    public static void Unregister(string name, vp_GlobalCallback callback) { s_callbacks.TryGetValue(name, out vp_GlobalCallback old); s_callbacks[name] = old - callback; }
    public static void Send(string name) { s_callbacks.TryGetValue(name, out vp_GlobalCallback callbacks); callbacks?.Invoke(); }
}

public static class vp_GlobalEvent<T>
{
    static readonly Dictionary<string, vp_GlobalCallback<T>> s_callbacks = new Dictionary<string, vp_GlobalCallback<T>>();
    public static void Register(string name, vp_GlobalCallback<T> callback) { s_callbacks.TryGetValue(name, out vp_GlobalCallback<T> old); s_callbacks[name] = old + callback; }
    public static void Unregister(string name, vp_GlobalCallback<T> callback) { s_callbacks.TryGetValue(name, out vp_GlobalCallback<T> old); s_callbacks[name] = old - callback; }
    public static void Send(string name, T arg1) { s_callbacks.TryGetValue(name, out vp_GlobalCallback<T> callbacks); callbacks?.Invoke(arg1); }
}

public static class vp_GlobalEvent<T, U>
{
    static readonly Dictionary<string, vp_GlobalCallback<T, U>> s_callbacks = new Dictionary<string, vp_GlobalCallback<T, U>>();
    public static void Register(string name, vp_GlobalCallback<T, U> callback) { s_callbacks.TryGetValue(name, out vp_GlobalCallback<T, U> old); s_callbacks[name] = old + callback; }
    public static void Unregister(string name, vp_GlobalCallback<T, U> callback) { s_callbacks.TryGetValue(name, out vp_GlobalCallback<T, U> old); s_callbacks[name] = old - callback; }
    public static void Send(string name, T arg1, U arg2) { s_callbacks.TryGetValue(name, out vp_GlobalCallback<T, U> callbacks); callbacks?.Invoke(arg1, arg2); }
}
