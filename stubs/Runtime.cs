// Small replacements for the runtime libraries of the UnityScript compiler (UnityScript.Lang and
// Boo.Lang.Runtime), which no registry serves: only the members that the converted scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {

public class Array : IEnumerable {
	readonly List<object> items = new List<object>();

	public int Push (object value) {
		items.Add(value);
		return items.Count;
	}

	public IEnumerator GetEnumerator () => items.GetEnumerator();
}

public static class UnityRuntimeServices {
	public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

	public static IEnumerator GetEnumerator (object obj) => ((IEnumerable)obj).GetEnumerator();

	// A property read by name on the object's own type, as UnityScript's late binding does.
	public static object GetProperty (object target, string name) => target.GetType().GetProperty(name).GetValue(target, null);
}
}

namespace Boo.Lang.Runtime {

public static class RuntimeServices {
	public static object Coerce (object value, Type toType) => toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
}
}
