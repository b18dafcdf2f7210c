// Stand-in for NGUI's UIToggle: keeps its value; a change runs its onChange handlers with
// UIToggle.current set to it. Toggles of one group (group != 0) are exclusive: turning one on turns
// the others off first (each raising its own change). One that startsActive is turned on in its first frame.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour {
	public static UIToggle current;
	static readonly List<UIToggle> active = new List<UIToggle>();

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value {
		get { return mValue; }
		set { Set(value); }
	}

	void Set(bool v) {
		if (mValue == v) return;
		if (v && group != 0) {
			foreach (UIToggle t in active.ToArray())
				if (t != null && t != this && t.group == group && t.mValue) t.Set(false);
		}
		mValue = v;
		UIToggle previous = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = previous; }
	}

	protected virtual void OnEnable() { active.Add(this); }
	bool mStarting = true;

	// startsActive turns it on in its first frame, once every object of the scene has started.
	void Update() {
		if (mStarting && startsActive) value = true;
		mStarting = false;
	}
	protected virtual void OnDisable() { active.Remove(this); }
}
