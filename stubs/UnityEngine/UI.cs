// Stand-in for the Unity engine: the UnityEngine.UI namespace. Wait.cs imports it but uses none of its types,
// so the using directive only needs the namespace to exist.
namespace UnityEngine.UI {
	internal static class Namespace {
		internal const string Name = "UnityEngine.UI";
	}
}
