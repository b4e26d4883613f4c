using System;
using System.IO;
using Android.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeldeLia.Tests
{
	/// <summary>A fresh phone for each test: its own storage folder and an empty activity stack.</summary>
	public class Phone : IDisposable
	{
		readonly string home;

		public Phone()
		{
			home = Path.Combine(Path.GetTempPath(), "weldelia-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", home);
			AndroidHost.Reset();
		}

		public string Storage => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		public virtual void Dispose()
		{
			AndroidHost.Reset();
			try { Directory.Delete(home, true); } catch { }
		}
	}
}
