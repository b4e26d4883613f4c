// Stand-in for Android.Runtime.JNIEnv, JValue and JNINativeWrapper of Mono.Android: the bridge
// between managed code and the Java VM. Here the "Java VM" runs in process: Java classes are C#
// classes of this assembly marked [JavaClass("pkg/Name")] (see FacebookAds.JavaSide.cs), their
// methods and static fields marked [JavaMethod(name, signature)] / [JavaField(name, signature)].
// Handles are the same IntPtr keys Java.Lang.Object uses for its managed peers. A call on an object
// the VM implements runs the Java side; a call on an object implemented in managed code (a listener
// implementor, an app class) goes to the managed method whose [Register(name, signature, connector)]
// matches, through the connector's n_ handler, as Java calls into Xamarin code.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace Android.Runtime
{
	/// <summary>One JNI argument: a boolean, an int or an object reference.</summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset(0)] bool z;
		[FieldOffset(0)] int i;
		[FieldOffset(0)] IntPtr l;

		public static JValue Zero = new JValue(IntPtr.Zero);

		public JValue(bool value) : this() { z = value; }
		public JValue(int value) : this() { i = value; }
		public JValue(IntPtr value) : this() { l = value; }
		public JValue(IJavaObject value) : this() { l = value == null ? IntPtr.Zero : value.Handle; }

		internal bool Z => z;
		internal int I => i;
		internal IntPtr L => l;
	}

	/// <summary>
	/// Makes the delegate Java calls back through. Mono.Android wraps it so that a managed exception
	/// becomes a Java throwable; here the VM is managed, so the exception simply goes back to the
	/// Java-side caller and up its stack (on the main looper: the app's crash).
	/// </summary>
	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate(Delegate dlg)
		{
			if (dlg == null)
				throw new ArgumentNullException(nameof(dlg));
			return dlg;
		}
	}

	public static partial class JNIEnv
	{
		/// <summary>The JNIEnv* handed to n_ handlers.</summary>
		public static IntPtr Handle { get; } = new IntPtr(0x4a4e49);

		public static IntPtr FindClass(string classname) => JavaVM.FindClass(classname);

		/// <summary>Fills the cache on first use and returns the cached class afterwards.</summary>
		public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
		{
			if (cachedJniClassHandle != IntPtr.Zero)
				return cachedJniClassHandle;
			var h = JavaVM.FindClass(classname);
			Interlocked.CompareExchange(ref cachedJniClassHandle, h, IntPtr.Zero);
			return cachedJniClassHandle;
		}

		public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => JavaVM.GetMember(kls, name, signature, isStatic: false, isField: false);

		public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig) => JavaVM.GetMember(jclass, name, sig, isStatic: true, isField: true);

		public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => JavaVM.ToJniReturn(JavaVM.GetStaticField(jclass, jfieldID));

		// Object creation: StartCreateInstance allocates the Java object (AllocObject); the managed
		// peer then takes the handle (SetHandle); FinishCreateInstance runs the Java constructor,
		// which can therefore already see the peer.

		public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters)
			=> JavaVM.AllocObject(JavaVM.ClassForManagedType(type));

		public static IntPtr StartCreateInstance(Type type, string jniCtorSignature, params JValue[] constructorParameters)
			=> JavaVM.AllocObject(JavaVM.ClassForManagedType(type));

		public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
			=> JavaVM.AllocObject(jclass);

		public static IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
			=> JavaVM.AllocObject(jclass);

		public static unsafe IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, JValue* constructorParameters)
			=> JavaVM.AllocObject(JavaVM.FindClass(jniClassName));

		public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters)
			=> JavaVM.AllocObject(JavaVM.FindClass(jniClassName));

		public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters)
			=> JavaVM.Construct(instance, IntPtr.Zero, jniCtorSignature, JavaVM.Copy(jniCtorSignature, constructorParameters));

		public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
			=> JavaVM.Construct(instance, IntPtr.Zero, jniCtorSignature, constructorParameters);

		public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
			=> JavaVM.Construct(instance, jclass, JavaVM.SignatureOf(constructorId), JavaVM.Copy(JavaVM.SignatureOf(constructorId), constructorParameters));

		public static void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue[] constructorParameters)
			=> JavaVM.Construct(instance, jclass, JavaVM.SignatureOf(constructorId), constructorParameters);

		// Strings

		public static IntPtr NewString(string text) => JavaVM.NewString(text);

		public static string GetString(IntPtr value, JniHandleOwnership transfer)
		{
			var s = JavaVM.StringOf(value);
			if ((transfer & JniHandleOwnership.TransferLocalRef) != 0)
				DeleteLocalRef(value);
			return s;
		}

		/// <summary>
		/// Handles here are the objects themselves; only a string made by NewString (or returned by
		/// a Java method) is a temporary that this releases.
		/// </summary>
		public static void DeleteLocalRef(IntPtr jobject) => JavaVM.ReleaseString(jobject);

		// Calls. A virtual call runs the object's own implementation; a non-virtual call runs the
		// implementation of the class given (the binding's ThresholdClass).

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod)
			=> JavaVM.Call(jobject, IntPtr.Zero, jmethod, Array.Empty<JValue>());

		public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
			=> JavaVM.Call(jobject, IntPtr.Zero, jmethod, JavaVM.Copy(JavaVM.SignatureOf(jmethod), parms));

		public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
			=> JavaVM.Call(jobject, IntPtr.Zero, jmethod, parms);

		public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod)
			=> JavaVM.Call(jobject, jclass, jmethod, Array.Empty<JValue>());

		public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
			=> JavaVM.Call(jobject, jclass, jmethod, JavaVM.Copy(JavaVM.SignatureOf(jmethod), parms));

		public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
			=> JavaVM.Call(jobject, jclass, jmethod, parms);

		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod)
			=> (bool)JavaVM.Call(jobject, IntPtr.Zero, jmethod, Array.Empty<JValue>());

		public static unsafe bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
			=> (bool)JavaVM.Call(jobject, IntPtr.Zero, jmethod, JavaVM.Copy(JavaVM.SignatureOf(jmethod), parms));

		public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms)
			=> (bool)JavaVM.Call(jobject, IntPtr.Zero, jmethod, parms);

		public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod)
			=> (bool)JavaVM.Call(jobject, jclass, jmethod, Array.Empty<JValue>());

		public static unsafe bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
			=> (bool)JavaVM.Call(jobject, jclass, jmethod, JavaVM.Copy(JavaVM.SignatureOf(jmethod), parms));

		public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms)
			=> (bool)JavaVM.Call(jobject, jclass, jmethod, parms);
	}

	/// <summary>Marks a C# class of this assembly as the implementation of a Java class.</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	internal sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string name) { Name = name; }
		public string Name { get; }
		/// <summary>The Java superclass when it is not itself implemented here (e.g. an Android view).</summary>
		public string Super { get; set; }
	}

	/// <summary>A Java method or constructor ("&lt;init&gt;") of a [JavaClass].</summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class JavaMethodAttribute : Attribute
	{
		public JavaMethodAttribute(string name, string signature) { Name = name; Signature = signature; }
		public string Name { get; }
		public string Signature { get; }
	}

	/// <summary>A Java static field of a [JavaClass].</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = false)]
	internal sealed class JavaFieldAttribute : Attribute
	{
		public JavaFieldAttribute(string name, string signature) { Name = name; Signature = signature; }
		public string Name { get; }
		public string Signature { get; }
	}

	/// <summary>
	/// An object on the Java side. Made either by the VM for a managed constructor (parameterless
	/// C# constructor, then the [JavaMethod("&lt;init&gt;", …)] method) or by Java code itself.
	/// </summary>
	internal abstract class JavaObject
	{
		protected JavaObject()
		{
			Handle = Java.Lang.Object.NewHandle();
			JavaVM.Register(this);
		}

		public IntPtr Handle { get; }

		/// <summary>The managed peer of this object (made on demand, as Mono.Android does).</summary>
		protected T Peer<T>() where T : class => Java.Lang.Object.GetObject<T>(Handle, JniHandleOwnership.DoNotTransfer);

		/// <summary>Calls a Java method on any object (a listener passed in from managed code), as JNI code would.</summary>
		protected static void CallVoid(IntPtr target, string className, string name, string signature, params JValue[] args)
		{
			var id = JNIEnv.GetMethodID(JNIEnv.FindClass(className), name, signature);
			JNIEnv.CallVoidMethod(target, id, args);
		}
	}

	/// <summary>The in-process Java VM behind JNIEnv.</summary>
	internal static class JavaVM
	{
		sealed class ClassEntry
		{
			public IntPtr Handle;
			public string Name;
			public Type Impl;        // the C# implementation, or null when managed code implements it
		}

		sealed class MemberEntry
		{
			public IntPtr Id;
			public ClassEntry Class;
			public string Name;
			public string Signature;
			public bool IsField;
			public MemberInfo Impl;  // Java-side method/field, when the class is implemented here
		}

		static readonly object gate = new object();
		static readonly Dictionary<string, ClassEntry> classesByName = new Dictionary<string, ClassEntry>();
		static readonly Dictionary<IntPtr, ClassEntry> classesByHandle = new Dictionary<IntPtr, ClassEntry>();
		static readonly Dictionary<(IntPtr, string, string, bool, bool), MemberEntry> memberIndex = new Dictionary<(IntPtr, string, string, bool, bool), MemberEntry>();
		static readonly Dictionary<IntPtr, MemberEntry> members = new Dictionary<IntPtr, MemberEntry>();
		static readonly Dictionary<IntPtr, JavaObject> javaObjects = new Dictionary<IntPtr, JavaObject>();
		static readonly Dictionary<IntPtr, ClassEntry> managedObjects = new Dictionary<IntPtr, ClassEntry>();
		static readonly Dictionary<IntPtr, string> strings = new Dictionary<IntPtr, string>();
		static long nextMemberId = 0x10;
		static Dictionary<string, Type> javaClasses;

		static readonly string[] builtinClasses = { "java/lang/Object", "java/lang/String" };

		static Dictionary<string, Type> JavaClasses
		{
			get
			{
				var map = javaClasses;
				if (map != null) return map;
				map = new Dictionary<string, Type>();
				foreach (var t in typeof(JavaVM).Assembly.GetTypes())
				{
					var a = t.GetCustomAttribute<JavaClassAttribute>();
					if (a != null) map[a.Name] = t;
				}
				return javaClasses = map;
			}
		}

		internal static void Register(JavaObject o)
		{
			lock (gate) javaObjects[o.Handle] = o;
		}

		internal static string JavaClassNameOf(Type impl) => impl.GetCustomAttribute<JavaClassAttribute>()?.Name;

		// ---- classes and members ----

		public static IntPtr FindClass(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException(nameof(name));
			name = name.Replace('.', '/');
			lock (gate)
				if (classesByName.TryGetValue(name, out var known))
					return known.Handle;
			JavaClasses.TryGetValue(name, out var impl);
			if (impl == null && !builtinClasses.Contains(name) && Java.Interop.TypeManager.GetJavaToManagedType(name) == null)
				throw new Java.Lang.RuntimeException("java.lang.NoClassDefFoundError: " + name);
			lock (gate)
			{
				if (classesByName.TryGetValue(name, out var known))
					return known.Handle;
				var e = new ClassEntry { Handle = Java.Lang.Object.NewHandle(), Name = name, Impl = impl };
				classesByName[name] = e;
				classesByHandle[e.Handle] = e;
				return e.Handle;
			}
		}

		static ClassEntry Class(IntPtr handle)
		{
			lock (gate)
				if (classesByHandle.TryGetValue(handle, out var e))
					return e;
			throw new ArgumentException("Not a Java class reference: 0x" + handle.ToString("x"), "jclass");
		}

		/// <summary>The superclass name of a Java class, as far as the VM knows it.</summary>
		internal static string SuperclassName(string name)
		{
			if (name == "java/lang/Object") return null;
			if (JavaClasses.TryGetValue(name, out var impl))
			{
				for (var b = impl.BaseType; b != null && b != typeof(JavaObject); b = b.BaseType)
				{
					var n = JavaClassNameOf(b);
					if (n != null) return n;
				}
				return impl.GetCustomAttribute<JavaClassAttribute>().Super ?? "java/lang/Object";
			}
			return "java/lang/Object";
		}

		public static IntPtr GetMember(IntPtr jclass, string name, string signature, bool isStatic, bool isField)
		{
			var cls = Class(jclass);
			lock (gate)
				if (memberIndex.TryGetValue((jclass, name, signature, isStatic, isField), out var known))
					return known.Id;
			MemberInfo impl = null;
			if (cls.Impl != null)
			{
				impl = isField ? (MemberInfo)FindField(cls.Impl, name, signature) : FindMethod(cls.Impl, name, signature, exactClass: name == "<init>");
				if (impl == null)
					throw new Java.Lang.RuntimeException((isField ? "java.lang.NoSuchFieldError: " : "java.lang.NoSuchMethodError: ")
						+ (isStatic ? "no static " : "no ") + (isField ? "field " : "method ") + name + signature + " in class L" + cls.Name + ";");
			}
			lock (gate)
			{
				var key = (jclass, name, signature, isStatic, isField);
				if (!memberIndex.TryGetValue(key, out var m))
				{
					m = new MemberEntry { Id = new IntPtr(nextMemberId++), Class = cls, Name = name, Signature = signature, IsField = isField, Impl = impl };
					memberIndex[key] = m;
					members[m.Id] = m;
				}
				return m.Id;
			}
		}

		static MemberEntry Member(IntPtr id)
		{
			lock (gate)
				if (members.TryGetValue(id, out var m))
					return m;
			throw new ArgumentException("Not a method or field id: 0x" + id.ToString("x"));
		}

		public static string SignatureOf(IntPtr methodId) => Member(methodId).Signature;

		static readonly ConcurrentDictionary<(Type, string, string, bool), MethodInfo> methodCache = new ConcurrentDictionary<(Type, string, string, bool), MethodInfo>();

		static MethodInfo FindMethod(Type impl, string name, string signature, bool exactClass)
		{
			return methodCache.GetOrAdd((impl, name, signature, exactClass), k =>
			{
				for (var t = k.Item1; t != null && t != typeof(JavaObject); t = t.BaseType)
				{
					foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						var a = m.GetCustomAttribute<JavaMethodAttribute>();
						if (a != null && a.Name == k.Item2 && a.Signature == k.Item3)
							return m;
					}
					if (k.Item4) break;
				}
				return null;
			});
		}

		static FieldInfo FindField(Type impl, string name, string signature)
		{
			for (var t = impl; t != null && t != typeof(JavaObject); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var a = f.GetCustomAttribute<JavaFieldAttribute>();
					if (a != null && a.Name == name && a.Signature == signature)
						return f;
				}
			return null;
		}

		public static object GetStaticField(IntPtr jclass, IntPtr fieldId)
		{
			var m = Member(fieldId);
			if (!m.IsField || !(m.Impl is FieldInfo f))
				throw new Java.Lang.RuntimeException("java.lang.NoSuchFieldError: " + m.Name);
			return f.GetValue(null);
		}

		// ---- objects ----

		/// <summary>The Java class for a managed type: the nearest [Register]ed class in its base chain.</summary>
		public static IntPtr ClassForManagedType(Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
			{
				var r = t.GetCustomAttribute<RegisterAttribute>(false);
				if (r != null)
					return FindClass(r.Name);
			}
			return FindClass("java/lang/Object");
		}

		public static IntPtr AllocObject(IntPtr jclass)
		{
			var cls = Class(jclass);
			if (cls.Impl != null)
			{
				if (cls.Impl.IsAbstract)
					throw new Java.Lang.RuntimeException("java.lang.InstantiationException: " + cls.Name);
				var o = (JavaObject)Activator.CreateInstance(cls.Impl, nonPublic: true);
				return o.Handle;
			}
			var h = Java.Lang.Object.NewHandle();
			lock (gate) managedObjects[h] = cls;
			return h;
		}

		/// <summary>Runs the Java constructor of the class given (or of the object's own class).</summary>
		public static void Construct(IntPtr instance, IntPtr jclass, string signature, JValue[] args)
		{
			JavaObject jo;
			lock (gate) javaObjects.TryGetValue(instance, out jo);
			if (jo == null)
				return;  // implemented in managed code: its constructor is the managed one
			var impl = jclass != IntPtr.Zero ? Class(jclass).Impl ?? jo.GetType() : jo.GetType();
			var ctor = FindMethod(impl, "<init>", signature, exactClass: true);
			if (ctor == null)
			{
				if (signature == "()V") return;
				throw new Java.Lang.RuntimeException("java.lang.NoSuchMethodError: no constructor " + signature + " in class L" + JavaClassNameOf(impl) + ";");
			}
			InvokeJava(jo, ctor, args);
		}

		/// <summary>The Java class name of a live object, or null when the VM does not know the handle.</summary>
		public static string ClassNameOf(IntPtr handle)
		{
			lock (gate)
			{
				if (javaObjects.TryGetValue(handle, out var jo)) return JavaClassNameOf(jo.GetType());
				if (managedObjects.TryGetValue(handle, out var c)) return c.Name;
				if (strings.ContainsKey(handle)) return "java/lang/String";
				if (classesByHandle.ContainsKey(handle)) return "java/lang/Class";
			}
			return null;
		}

		internal static JavaObject JavaObjectOf(IntPtr handle)
		{
			lock (gate) return javaObjects.TryGetValue(handle, out var jo) ? jo : null;
		}

		// ---- strings ----

		public static IntPtr NewString(string text)
		{
			if (text == null) return IntPtr.Zero;
			var h = Java.Lang.Object.NewHandle();
			lock (gate) strings[h] = text;
			return h;
		}

		public static string StringOf(IntPtr handle)
		{
			if (handle == IntPtr.Zero) return null;
			lock (gate)
				if (strings.TryGetValue(handle, out var s))
					return s;
			var peer = Java.Lang.Object.GetObject<Java.Lang.Object>(handle, JniHandleOwnership.DoNotTransfer);
			if (peer is Java.Lang.String js)
				return js.ToString();
			throw new Java.Lang.RuntimeException("java.lang.ClassCastException: 0x" + handle.ToString("x") + " is not a java.lang.String");
		}

		public static void ReleaseString(IntPtr handle)
		{
			lock (gate) strings.Remove(handle);
		}

		// ---- calls ----

		internal static unsafe JValue[] Copy(string signature, JValue* args)
		{
			var n = ParameterCount(signature);
			var a = new JValue[n];
			for (int i = 0; i < n; i++)
				a[i] = args == null ? default : args[i];
			return a;
		}

		internal static int ParameterCount(string signature)
		{
			int n = 0, i = signature.IndexOf('(') + 1;
			while (i < signature.Length && signature[i] != ')')
			{
				while (signature[i] == '[') i++;
				if (signature[i] == 'L') i = signature.IndexOf(';', i);
				i++;
				n++;
			}
			return n;
		}

		public static object Call(IntPtr jobject, IntPtr nonvirtualClass, IntPtr jmethod, JValue[] args)
		{
			var m = Member(jmethod);
			if (jobject == IntPtr.Zero)
				throw new Java.Lang.RuntimeException("java.lang.NullPointerException: Attempt to invoke method '" + m.Name + m.Signature + "' on a null object reference");
			var expected = ParameterCount(m.Signature);
			if ((args?.Length ?? 0) != expected)
				throw new ArgumentException($"{m.Name}{m.Signature} takes {expected} argument(s), {args?.Length ?? 0} given");
			var jo = JavaObjectOf(jobject);
			if (jo != null)
			{
				var start = nonvirtualClass != IntPtr.Zero ? Class(nonvirtualClass).Impl ?? jo.GetType() : jo.GetType();
				if (!start.IsInstanceOfType(jo))
					start = jo.GetType();
				var impl = FindMethod(start, m.Name, m.Signature, exactClass: false)
					?? throw new Java.Lang.RuntimeException("java.lang.AbstractMethodError: " + JavaClassNameOf(jo.GetType()) + "." + m.Name + m.Signature);
				return InvokeJava(jo, impl, args);
			}
			return InvokeManaged(jobject, m, args);
		}

		static object InvokeJava(JavaObject target, MethodInfo method, JValue[] args)
		{
			var ps = method.GetParameters();
			var a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				a[i] = FromJValue(args[i], ps[i].ParameterType);
			try
			{
				return method.Invoke(method.IsStatic ? null : target, a);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static object FromJValue(JValue v, Type t)
		{
			if (t == typeof(bool)) return v.Z;
			if (t == typeof(int)) return v.I;
			if (t == typeof(IntPtr)) return v.L;
			if (t == typeof(string)) return StringOf(v.L);
			if (typeof(JavaObject).IsAssignableFrom(t))
			{
				if (v.L == IntPtr.Zero) return null;
				var jo = JavaObjectOf(v.L);
				if (jo == null || !t.IsInstanceOfType(jo))
					throw new Java.Lang.RuntimeException("java.lang.ClassCastException: 0x" + v.L.ToString("x") + " cannot be cast to " + JavaClassNameOf(t));
				return jo;
			}
			if (typeof(IJavaObject).IsAssignableFrom(t))
				return typeof(Java.Lang.Object).GetMethod(nameof(Java.Lang.Object.GetObject), new[] { typeof(IntPtr), typeof(JniHandleOwnership) })
					.MakeGenericMethod(t).Invoke(null, new object[] { v.L, JniHandleOwnership.DoNotTransfer });
			throw new NotSupportedException("JValue of type " + t);
		}

		/// <summary>A value going back to JNI: objects become handles, strings new Java strings.</summary>
		internal static IntPtr ToJniReturn(object value)
		{
			switch (value)
			{
				case null: return IntPtr.Zero;
				case IntPtr p: return p;
				case string s: return NewString(s);
				case JavaObject jo: return jo.Handle;
				case IJavaObject o: return o.Handle;
				default: throw new NotSupportedException("Java value of type " + value.GetType());
			}
		}

		// ---- calls into managed code ----

		static readonly ConcurrentDictionary<(Type, string, string), (MethodInfo, RegisterAttribute)> registeredCache = new ConcurrentDictionary<(Type, string, string), (MethodInfo, RegisterAttribute)>();
		static readonly ConcurrentDictionary<(Type, string), Delegate> connectorCache = new ConcurrentDictionary<(Type, string), Delegate>();

		static object InvokeManaged(IntPtr jobject, MemberEntry m, JValue[] args)
		{
			var peer = Java.Lang.Object.GetObject<IJavaObject>(jobject, JniHandleOwnership.DoNotTransfer)
				?? throw new Java.Lang.RuntimeException("java.lang.AbstractMethodError: no implementation of " + m.Class.Name + "." + m.Name + m.Signature + " for object 0x" + jobject.ToString("x"));
			var (method, reg) = FindRegistered(peer.GetType(), m.Name, m.Signature);
			if (method == null)
				throw new Java.Lang.RuntimeException("java.lang.AbstractMethodError: " + peer.GetType().FullName + " does not implement " + m.Class.Name + "." + m.Name + m.Signature);

			object[] a;
			MethodInfo target;
			object instance;
			if (!string.IsNullOrEmpty(reg.Connector))
			{
				// As Java calls a Xamarin method: through the native callback the connector names.
				var d = Connector(method, reg.Connector);
				target = d.GetType().GetMethod("Invoke");
				instance = d;
				var ps = target.GetParameters();
				a = new object[ps.Length];
				a[0] = JNIEnv.Handle;
				a[1] = jobject;
				for (int i = 2; i < ps.Length; i++)
					a[i] = FromJValue(args[i - 2], ps[i].ParameterType);
			}
			else
			{
				target = method;
				instance = peer;
				var ps = method.GetParameters();
				a = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					a[i] = FromJValue(args[i], ps[i].ParameterType);
			}
			try
			{
				return target.Invoke(instance, a);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static (MethodInfo, RegisterAttribute) FindRegistered(Type type, string name, string signature)
		{
			return registeredCache.GetOrAdd((type, name, signature), k =>
			{
				const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (var t = k.Item1; t != null; t = t.BaseType)
					foreach (var mi in t.GetMethods(flags))
					{
						var r = mi.GetCustomAttribute<RegisterAttribute>(false);
						if (r != null && r.Name == k.Item2 && r.Signature == k.Item3)
							return (mi, r);
					}
				foreach (var i in k.Item1.GetInterfaces())
					foreach (var mi in i.GetMethods())
					{
						var r = mi.GetCustomAttribute<RegisterAttribute>(false);
						if (r != null && r.Name == k.Item2 && r.Signature == k.Item3)
							return (mi, r);
					}
				return (null, null);
			});
		}

		/// <summary>"GetXHandler[:Type, Assembly]": the static method returning the n_ callback delegate.</summary>
		static Delegate Connector(MethodInfo method, string connector)
		{
			return connectorCache.GetOrAdd((method.DeclaringType, connector), k =>
			{
				var colon = k.Item2.IndexOf(':');
				var handlerName = colon < 0 ? k.Item2 : k.Item2.Substring(0, colon);
				var owner = k.Item1;
				if (colon >= 0)
				{
					var typeName = k.Item2.Substring(colon + 1).Trim();
					owner = Type.GetType(typeName, false)
						?? k.Item1.Assembly.GetType(typeName.Split(',')[0].Trim(), false)
						?? throw new Java.Lang.RuntimeException("java.lang.UnsatisfiedLinkError: connector type " + typeName + " not found");
				}
				var getter = owner.GetMethod(handlerName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
					?? throw new Java.Lang.RuntimeException("java.lang.UnsatisfiedLinkError: " + owner.FullName + "." + handlerName + " not found");
				return (Delegate)getter.Invoke(null, null)
					?? throw new Java.Lang.RuntimeException("java.lang.UnsatisfiedLinkError: " + owner.FullName + "." + handlerName + " returned null");
			});
		}
	}
}
