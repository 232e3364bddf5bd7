// Stand-in for Boo's runtime (Boo.Lang, Boo.Lang.Runtime): the members the converted scripts call.
using System;

namespace Boo.Lang {
	public interface ICallable {}
}

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		static object U (object o) => o is UnityEngine.Object u && !u ? null : o;
		public static bool EqualityOperator (object a, object b) => Equals(U(a), U(b));
		public static object Coerce (object v, Type t) => v == null || t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t);
		public static string op_Addition (string a, object b) => a + b;
	}
}
