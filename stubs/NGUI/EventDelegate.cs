// Stand-in for NGUI's EventDelegate: a handler of a tween's finish or a toggle's change, as the inspector
// wires it (a target component, a method name and fixed arguments) or given as a code callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters) {
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters ?? new object[0];
	}

	/// <summary>
	/// Returns nothing, unlike NGUI's Execute, which returns whether the delegate ran.
	/// </summary>
	public void Execute() {
		if (mCallback != null) { mCallback(); return; }
		if (target == null) return;
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != parameters.Length) continue;
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++) args[i] = Convert(parameters[i], ps[i].ParameterType);
				try { m.Invoke(target, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				return;
			}
		}
		Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
	}

	static object Convert(object v, Type type) {
		if (v == null || type.IsInstanceOfType(v)) return v;
		if (type.IsEnum) return v is string s ? Enum.Parse(type, s) : Enum.ToObject(type, v);
		return System.Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	/// <summary>
	/// Adds the callback even when an equal one is already listed, unlike NGUI, whose Add gives
	/// back the existing entry instead.
	/// </summary>
	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }
}
