using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Host;
using WeldeLia.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeldeLia.Tests
{
	/// <summary>
	/// A fresh phone for each test: its own storage folder, a fresh app process (static state), an
	/// empty activity stack, and the comic service stand-in with its original data at one address.
	/// </summary>
	public class Phone : IDisposable
	{
		static readonly int port;
		readonly string home;

		static Phone()
		{
			using (var probe = new ComicServer())
				port = new Uri(probe.Root).Port;
			Environment.SetEnvironmentVariable("WELDELIA_SERVICE_ROOT", "http://127.0.0.1:" + port + "/");
		}

		public Phone()
		{
			home = Path.Combine(Path.GetTempPath(), "weldelia-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", home);
			Server = new ComicServer(port);
			Server.Start();
			Restart();
		}

		public ComicServer Server { get; }

		public static Assembly App => typeof(WeldeLia.Androids.HomeActivity).Assembly;

		/// <summary>The app process ends and starts again: its static state is new, the phone's files stay.</summary>
		public void Restart()
		{
			AndroidHost.Reset();
			foreach (var type in App.GetTypes().Where(t => !t.IsGenericTypeDefinition && t.Name != "ConstHelper" && t.Name != "Resource" && !t.FullName.StartsWith("WeldeLia.Resource")))
			{
				var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
				if (fields.Count == 0) continue;
				foreach (var f in fields) f.SetValue(null, null);
				// Reflection does not run a type initializer a second time; a call from IL does.
				if (type.TypeInitializer == null) continue;
				var init = new System.Reflection.Emit.DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
				var il = init.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				init.Invoke(null, null);
			}
		}

		/// <summary>Starts the app from its launcher icon.</summary>
		public Activity Launch() => AndroidHost.Launch(App);

		public string Storage => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		public virtual void Dispose()
		{
			AndroidHost.Reset();
			Server.Dispose();
			try { Directory.Delete(home, true); } catch { }
		}
	}
}
