// Stand-in for the Unity engine: the Android bridge (AndroidJavaObject/Class/Proxy), with a plain stand-in of the
// device's Java side: the UnityPlayer activity and the DraraVo banner view, which answers its listener's AdLoadSuccess.
using System;
using System.Reflection;

namespace UnityEngine {
	public class AndroidJavaObject {
		const string BannerClass = "com.prirelin.displayad.unity.DraraVoUnityBanner";
		static AndroidJavaObject activity;
		readonly string className;
		readonly AndroidJavaProxy listener;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			foreach (object a in args ?? new object[0])
				if (a is AndroidJavaProxy p) listener = p;
		}

		public void Call(string methodName, params object[] args) {
			Console.Out.WriteLine("[android] " + className.Substring(className.LastIndexOf('.') + 1) + "." + methodName +
				"(" + string.Join(", ", args ?? new object[0]) + ")");
			// The banner view loads an ad when it is started; the listener hears of it on the next frame.
			if (className == BannerClass && listener != null && methodName == "startBannerAd") {
				EngineLoop.Post(() => listener.Invoke("AdLoadSuccess"));
			}
		}

		public ReturnType GetStatic<ReturnType>(string fieldName) {
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(ReturnType).IsAssignableFrom(typeof(AndroidJavaObject)))
				return (ReturnType)(object)(activity ?? (activity = new AndroidJavaObject("android.app.Activity")));
			Debug.LogError("AndroidJavaObject: no static field " + className + "." + fieldName);
			return default(ReturnType);
		}

		public override string ToString() {
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}

	// A C# object standing for a Java interface; the Java side calls its methods by name.
	public class AndroidJavaProxy {
		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface) {
			this.javaInterface = javaInterface;
		}

		public object Invoke(string methodName, params object[] args) {
			args = args ?? new object[0];
			for (Type t = GetType(); t != null && t != typeof(AndroidJavaProxy); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
					try {
						return m.Invoke(this, args);
					} catch (TargetInvocationException e) {
						EngineLoop.LogException(e.InnerException ?? e);
						return null;
					}
				}
			Debug.LogError("AndroidJavaProxy: " + javaInterface + " has no method " + methodName);
			return null;
		}
	}
}
