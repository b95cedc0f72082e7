// Stand-in for the Boo runtime (Boo.Lang.Runtime) that UnityScript-built code calls: not Boo, only
// the string concatenation the scripts use.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
	}
}
