/*
 * Registers package-to-type lookups with the type manager; both arrays are empty here, so no
 * package is registered.
 */
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			global::Java.Interop.TypeManager.RegisterPackages (
			    new string[] {
			    },
			    new global::System.Converter<string, global::System.Type> [] {
			    });
		}

		static global::System.Type Lookup (string[] mappings, string javaType)
		{
			string t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			// No mapping gives null; otherwise Type.GetType resolves the mapped name.
			if (t == null)
				return null;
			return global::System.Type.GetType (t);
		}
	}
}
