// Stand-in for Boo's runtime (Boo.Lang), which NuGet does not serve: the string concatenation that PlayerGUI calls.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
	}
}
