// A stand-in for the Boo runtime: only the member the game's scripts call.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool op_Equality(object lhs, object rhs)
		{
			return lhs == rhs || (lhs != null && lhs.Equals(rhs));
		}
	}
}
