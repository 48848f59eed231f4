// Stand-ins for the two small runtime libraries that the files converted from UnityScript call,
// written from those calls: Boo's runtime services and UnityScript's enumeration helpers.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boxed numbers are equal by value whatever their type.
		public static bool EqualityOperator(object a, object b)
		{
			if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
				return Convert.ToDouble(a) == Convert.ToDouble(b);
			return Equals(a, b);
		}

		public static object Coerce(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type == typeof(string)) return value.ToString();
			return Convert.ChangeType(value, type);
		}

		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object value) { return ((IEnumerable)value).GetEnumerator(); }

		// Writes a changed value type back into its collection; the reference values that the
		// game iterates need nothing.
		public static void Update(IEnumerator enumerator, object value) { }
	}
}
