// Stand-in for the Java runtime side of Mono.Android (Java.Lang): a managed object with a JNI-like
// handle, so that bindings and app code can hold, wrap, and look up objects by handle.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object : IJavaObject, IDisposable
	{
		static long nextHandle = 0x1000;
		static readonly Dictionary<IntPtr, Object> instances = new Dictionary<IntPtr, Object>();

		IntPtr handle;

		public Object()
		{
			handle = NewHandle();
			lock (instances) instances[handle] = this;
		}

		/// <summary>
		/// The transfer argument is ignored here, so DoNotRegister still registers the peer and no
		/// reference is freed; in Mono.Android it decides who frees the reference and whether the
		/// peer is registered.
		/// </summary>
		public Object(IntPtr javaReference, JniHandleOwnership transfer)
		{
			handle = javaReference;
			if (handle != IntPtr.Zero)
				lock (instances) instances[handle] = this;
		}

		/// <summary>Used by generated bindings once the Java-side instance exists.</summary>
		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			lock (instances)
			{
				if (handle != IntPtr.Zero && instances.TryGetValue(handle, out var o) && o == this)
					instances.Remove(handle);
				handle = value;
				if (handle != IntPtr.Zero)
					instances[handle] = this;
			}
		}

		public static IntPtr NewHandle()
		{
			lock (instances) return new IntPtr(nextHandle++);
		}

		public IntPtr Handle => handle;

		/// <summary>
		/// Zero here; in Mono.Android it is the JNI class reference of java.lang.Object.
		/// </summary>
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual System.Type ThresholdType => typeof(Object);

		public bool IsDisposed { get; private set; }

		/// <summary>Releasing the managed peer leaves the object usable, as the Java side still holds it.</summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only sets IsDisposed, so Handle keeps its value and the peer stays in the lookup table;
		/// Mono.Android frees the reference and Handle becomes IntPtr.Zero.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			IsDisposed = true;
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class
		{
			return GetObject<T>(handle, transfer);
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (instances)
				if (instances.TryGetValue(handle, out var o))
					return o as T;
			// A Java object without a managed peer yet (e.g. one a Java static field holds): the
			// type manager makes the peer from the object's Java class, as Mono.Android does.
			return Java.Interop.TypeManager.CreateInstance(handle, transfer, typeof(T)) as T;
		}

		public static Object GetObject(IntPtr handle) => GetObject<Object>(handle, JniHandleOwnership.DoNotTransfer);

		public virtual string ToString(bool _) => ToString();

		public static implicit operator Object(string value) => value == null ? null : new String(value);
		public static implicit operator Object(int value) => new Integer(value);
		public static implicit operator Object(bool value) => new Boolean(value);
		public static explicit operator string(Object value) => value?.ToString();
	}

	public partial class String : Object, ICharSequence
	{
		readonly string value;
		public String(string value) { this.value = value; }
		public override string ToString() => value;
		public int Length() => value.Length;
	}

	public partial class Integer : Object
	{
		public int Value { get; }
		public Integer(int value) { Value = value; }
		public override string ToString() => Value.ToString();
	}

	public partial class Boolean : Object
	{
		public bool Value { get; }
		public Boolean(bool value) { Value = value; }
		public override string ToString() => Value ? "true" : "false";
	}

	public interface ICharSequence : IJavaObject
	{
		string ToString();
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public partial class Thread : Object
	{
		public partial class RunnableImplementor : Object, IRunnable
		{
			readonly Action handler;
			public RunnableImplementor(Action handler) { this.handler = handler; }
			public void Run() => handler?.Invoke();
		}
	}

	public partial class Exception : System.Exception
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

	public partial class RuntimeException : Exception
	{
		public RuntimeException(string message) : base(message) { }
	}
}

namespace Java.IO
{
	public partial class File : Java.Lang.Object
	{
		public string Path { get; }
		public File(string path) { Path = path; }
		public File(string parent, string child) { Path = System.IO.Path.Combine(parent, child); }
		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public override string ToString() => Path;
	}
}

namespace Java.Util
{
	internal static class NamespaceMarker { }
}

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
		DoNotRegister = 16,
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
		public bool Conditional { get; set; }
	}

	/// <summary>
	/// Calls the app's generated Resource.UpdateIdValues once, which copies the app's resource ids
	/// into the libraries' Resource classes, as Xamarin does at start.
	/// </summary>
	public static class ResourceIdManager
	{
		static bool done;

		public static void UpdateIdValues()
		{
			if (done) return;
			done = true;
			// The stub finds the app by scanning every loaded assembly for a top-level Resource
			// type with a nested Layout, and it skips the one in the assembly named Libraries.
			// Xamarin instead uses the assembly's ResourceDesigner attribute.
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				System.Type[] types;
				try { types = asm.GetTypes(); } catch { continue; }
				foreach (var t in types)
				{
					if (t.Name != "Resource" || t.IsNested || t.GetNestedType("Layout") == null) continue;
					var m = t.GetMethod("UpdateIdValues", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
					if (m != null && t.Assembly.GetName().Name != "Libraries")
						m.Invoke(null, null);
				}
			}
		}
	}
}

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute() { }
		public ExportAttribute(string name) { Name = name; }
		public string Name { get; }
	}
}
