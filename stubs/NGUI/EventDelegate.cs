// Stand-in for the UI kit's EventDelegate: an inspector-style callback (a target and a method name, or a delegate) kept in lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public partial class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public partial class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        object mValue;

        public Parameter() { }
        public Parameter(object value) { mValue = value; }
        public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }

        // A parameter bound to a field or property reads it when the delegate runs.
        public object value
        {
            get
            {
                if (obj == null || string.IsNullOrEmpty(this.field)) return mValue ?? obj;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo p = obj.GetType().GetProperty(this.field, flags);
                if (p != null) return p.GetValue(obj);
                FieldInfo f = obj.GetType().GetField(this.field, flags);
                return f != null ? f.GetValue(obj) : null;
            }
            set { mValue = value; }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;
    public bool oneShot;
    Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool isValid
    {
        get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        int count = parameters == null ? 0 : parameters.Length;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName || m.GetParameters().Length != count) continue;
                object[] args = new object[count];
                ParameterInfo[] infos = m.GetParameters();
                for (int i = 0; i < count; i++)
                {
                    object v = parameters[i].value;
                    Type pt = infos[i].ParameterType;
                    args[i] = v == null || pt.IsInstanceOfType(v) ? v : Convert.ChangeType(v, pt);
                }
                m.Invoke(m.IsStatic ? null : target, args);
                return true;
            }
        Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType());
        return false;
    }

    public override string ToString()
    {
        return mCallback != null ? mCallback.Method.Name : (target != null ? target.GetType() + "/" + methodName : "[delegate]");
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { list.RemoveAt(i); continue; }
            del.Execute();
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) list.RemoveAt(i); else ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
            foreach (EventDelegate del in list)
                if (del != null && del.isValid) return true;
        return false;
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        return Add(list, callback);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate del in list)
            if (del != null && del.mCallback == callback) return del;
        EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(d);
        return d;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d != null && d.mCallback == callback) > 0;
    }
}
