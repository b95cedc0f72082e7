// Stand-in for the UnityScript runtime: the scripts name the UnityScript.Lang namespace and use
// nothing from it. A namespace reaches another assembly only with a type in it, so it holds one.
namespace UnityScript.Lang
{
	internal static class Namespace { }
}
