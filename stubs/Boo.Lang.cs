// Stand-in for Boo.Lang.Runtime and UnityScript.Lang, the runtime of Unity's UnityScript, which no
// package registry serves. Only what the game's converted scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs) { return Equals(lhs, rhs); }
	}
}

namespace UnityScript.Lang
{
	// The converted scripts import this namespace but call nothing in it.
	public static class Extensions { }
}
