// Stand-in for UnityScript's runtime library (UnityScript.Lang): the members the converted scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang {
	public class Array : IEnumerable {
		List<object> items = new List<object>();
		public int push (object o) { items.Add(o); return items.Count; }
		public IEnumerator GetEnumerator () => items.GetEnumerator();
	}
	public static class UnityRuntimeServices {
		public static IEnumerator GetEnumerator (object o) => ((IEnumerable)o).Cast<object>().ToList().GetEnumerator();
		public static void Update (IEnumerator e, object current) {}
	}
}
