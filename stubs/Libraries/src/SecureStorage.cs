// Stand-in for Xamarin.Essentials' SecureStorage, which on a phone keeps each value encrypted with a
// key held by the Android Keystore. Here the phone's key store is a folder of its own beside the
// app's files (.securestorage in the phone's home), one file a key; nothing is encrypted.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public static class SecureStorage
	{
		static string PathOf(string key) =>
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".securestorage", key);

		public static Task SetAsync(string key, string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			Directory.CreateDirectory(Path.GetDirectoryName(PathOf(key)));
			File.WriteAllText(PathOf(key), value);
			return Task.CompletedTask;
		}

		public static Task<string> GetAsync(string key) =>
			Task.FromResult(File.Exists(PathOf(key)) ? File.ReadAllText(PathOf(key)) : null);
	}
}
