// Stand-in for Java.Interop.TypeManager and Java.Interop.EventHelper of Mono.Android: the map from
// Java class names to managed types (from [Register] attributes and registered packages), used to
// make the managed peer of a Java object that has none yet; and the helper generated binding
// events use to share one listener implementor per event source.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
	public static class TypeManager
	{
		static readonly object gate = new object();
		static readonly List<(string Package, Converter<string, Type> Lookup)> packageLookups = new List<(string, Converter<string, Type>)>();
		static readonly Dictionary<string, Type> registered = new Dictionary<string, Type>();
		static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

		/// <summary>
		/// Adds lookups for Java packages: a Java type in packages[i] is resolved by lookups[i].
		/// </summary>
		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
			if (packages == null) throw new ArgumentNullException(nameof(packages));
			if (lookups == null) throw new ArgumentNullException(nameof(lookups));
			if (packages.Length != lookups.Length)
				throw new ArgumentException("`packages` and `lookups` arrays must have same number of elements.");
			lock (gate)
				for (int i = 0; i < packages.Length; i++)
					packageLookups.Add((packages[i], lookups[i]));
		}

		/// <summary>
		/// Finds javaType in a sorted "java/Type:Managed.Type, Assembly" table and returns the
		/// managed part, or null when it is not there.
		/// </summary>
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			if (mappings == null || javaType == null) return null;
			int lo = 0, hi = mappings.Length - 1;
			while (lo <= hi)
			{
				int mid = lo + (hi - lo) / 2;
				var entry = mappings[mid];
				var colon = entry.IndexOf(':');
				var key = colon < 0 ? entry : entry.Substring(0, colon);
				int c = string.CompareOrdinal(key, javaType);
				if (c == 0) return colon < 0 ? null : entry.Substring(colon + 1);
				if (c < 0) lo = mid + 1; else hi = mid - 1;
			}
			return null;
		}

		/// <summary>The managed type bound to a Java class name, or null.</summary>
		internal static Type GetJavaToManagedType(string javaType)
		{
			List<(string Package, Converter<string, Type> Lookup)> lookups;
			lock (gate) lookups = new List<(string, Converter<string, Type>)>(packageLookups);
			var slash = javaType.LastIndexOf('/');
			var package = slash < 0 ? string.Empty : javaType.Substring(0, slash);
			foreach (var (p, lookup) in lookups)
				if (p == package)
				{
					var t = lookup(javaType);
					if (t != null) return t;
				}
			lock (gate)
			{
				if (registered.TryGetValue(javaType, out var t)) return t;
				if (!ScanNewAssemblies()) return null;
				return registered.TryGetValue(javaType, out t) ? t : null;
			}
		}

		static bool ScanNewAssemblies()
		{
			bool any = false;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic || !scanned.Add(asm)) continue;
				any = true;
				if (asm != typeof(TypeManager).Assembly && !References(asm, typeof(TypeManager).Assembly.GetName().Name))
					continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (var t in types)
				{
					var r = t.GetCustomAttribute<RegisterAttribute>(false);
					if (r == null) continue;
					// An interface and its invoker share the Java name; the interface wins.
					if (registered.TryGetValue(r.Name, out var existing) && existing.IsInterface) continue;
					registered[r.Name] = t;
				}
			}
			return any;
		}

		static bool References(Assembly asm, string name)
		{
			foreach (var r in asm.GetReferencedAssemblies())
				if (r.Name == name) return true;
			return false;
		}

		/// <summary>
		/// Makes the managed peer of a Java object that has none: the most derived bound type of
		/// its Java class (an interface through its invoker), or targetType when that fits better.
		/// </summary>
		internal static IJavaObject CreateInstance(IntPtr handle, JniHandleOwnership transfer, Type targetType)
		{
			var className = JavaVM.ClassNameOf(handle);
			if (className == null) return null;
			Type type = null;
			for (var name = className; name != null && type == null; name = JavaVM.SuperclassName(name))
			{
				var t = GetJavaToManagedType(name);
				if (t != null && (targetType == null || targetType.IsAssignableFrom(t)))
					type = t;
			}
			if (type == null)
				type = targetType;
			if (type == null) return null;
			if (type.IsInterface)
			{
				var r = type.GetCustomAttribute<RegisterAttribute>(false);
				var invoker = r?.Connector;
				type = string.IsNullOrEmpty(invoker) ? null : type.Assembly.GetType(invoker, false) ?? Type.GetType(invoker, false);
				if (type == null) return null;
			}
			if (type.IsAbstract || !typeof(IJavaObject).IsAssignableFrom(type)) return null;
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			if (ctor == null)
				throw new NotSupportedException("Unable to activate instance of type " + type.FullName + " from native handle 0x" + handle.ToString("x") + " (no (IntPtr, JniHandleOwnership) constructor)");
			try
			{
				return (IJavaObject)ctor.Invoke(new object[] { handle, transfer });
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}

	public static class EventHelper
	{
		/// <summary>
		/// The first handler creates an implementor and registers it with setListener; later
		/// handlers are added to the same implementor while it is alive.
		/// </summary>
		public static void AddEventHandler<TInterface, TImplementor>(
				ref WeakReference implementor,
				Func<TImplementor> creator,
				Action<TInterface> setListener,
				Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (creator == null) throw new ArgumentNullException(nameof(creator));
			if (setListener == null) throw new ArgumentNullException(nameof(setListener));
			if (add == null) throw new ArgumentNullException(nameof(add));
			var impl = implementor?.Target as TImplementor;
			if (impl == null)
			{
				impl = creator();
				implementor = new WeakReference(impl, true);
				setListener(impl);
			}
			add(impl);
		}

		/// <summary>
		/// Removes the handler; when the implementor has none left, unsetListener clears the
		/// listener, the implementor is disposed and forgotten.
		/// </summary>
		public static void RemoveEventHandler<TInterface, TImplementor>(
				ref WeakReference implementor,
				Func<TImplementor, bool> empty,
				Action<TInterface> unsetListener,
				Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			if (empty == null) throw new ArgumentNullException(nameof(empty));
			if (unsetListener == null) throw new ArgumentNullException(nameof(unsetListener));
			if (remove == null) throw new ArgumentNullException(nameof(remove));
			var impl = implementor?.Target as TImplementor;
			if (impl == null)
				return;
			remove(impl);
			if (empty(impl))
			{
				unsetListener(impl);
				impl.Dispose();
				implementor = null;
			}
		}
	}
}
