// Stand-in for the phone and its user: starts the comic service stand-in, points the app at it,
// launches the app's launcher activity and takes the user's commands on standard input, printing
// the screen after each. The phone's storage is WELDELIA_PHONE_HOME (default ~/.weldelia-phone).
using System;
using System.IO;
using Android.Host;
using WeldeLia.Server;

static class Program
{
	static int Main(string[] args)
	{
		using var server = new ComicServer();
		server.Start();
		Environment.SetEnvironmentVariable("WELDELIA_SERVICE_ROOT", server.Root);

		var phone = Environment.GetEnvironmentVariable("WELDELIA_PHONE_HOME")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".weldelia-phone");
		Directory.CreateDirectory(Path.Combine(phone, "Documents"));
		Environment.SetEnvironmentVariable("HOME", phone);

		AndroidHost.Reset();
		AndroidHost.Launch(typeof(WeldeLia.Androids.HomeActivity).Assembly);
		Console.Write(AndroidHost.Screen());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Run(words);
			}
			catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException)
			{
				Console.WriteLine("error: " + ex.Message);
			}
			Console.Write(AndroidHost.Screen());
		}
		return 0;
	}

	static int Number(string[] words, int index) => int.Parse(words[index].Split(' ')[0]);

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "screen": AndroidHost.RunUntilIdle(); break;
			case "click": AndroidHost.Click(w[1], w.Length > 2 ? Number(w, 2) : 0); break;
			case "longclick": AndroidHost.LongClick(w[1]); break;
			case "item": AndroidHost.Item(w[1], Number(w, 2)); break;
			case "longitem": AndroidHost.LongItem(w[1], Number(w, 2)); break;
			case "child":
				var gc = w[2].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				AndroidHost.Child(w[1], int.Parse(gc[0]), int.Parse(gc[1]));
				break;
			case "type": AndroidHost.Type(w[1], w.Length > 2 ? w[2] : string.Empty); break;
			case "check": AndroidHost.Check(w[1]); break;
			case "seek": AndroidHost.Seek(w[1], Number(w, 2)); break;
			case "menu": AndroidHost.Menu(w[1]); break;
			case "dialog": AndroidHost.DialogButton(w[1] == "positive"); break;
			case "back": AndroidHost.Back(); break;
			case "rotate": AndroidHost.Rotate(); break;
			default: throw new InvalidOperationException("unknown command: " + w[0]);
		}
	}
}
