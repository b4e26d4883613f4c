// Stand-in for aapt's packaged resources: finds the app's generated Resource class (its R), maps ids
// to names, and reads the app's Resources/ files (layout, menu, values, drawable, anim) and its
// AndroidManifest.xml from the program's folder. A resource the app names but does not ship fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Host
{
	public static class AppResources
	{
		public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		static Dictionary<int, (string Kind, string Name)> byId;
		static Dictionary<(string Kind, string Name), int> byName;
		static string root;
		static ManifestInfo manifest;

		public sealed class ManifestInfo
		{
			public string Package = "app";
			public string VersionName = "1.0";
			public int VersionCode = 1;
		}

		/// <summary>The app's Resource type; set by the host, or found among the loaded assemblies.</summary>
		public static Type ResourceType { get; private set; }

		public static void UseApp(Assembly app)
		{
			var t = app.GetTypes().FirstOrDefault(x => x.Name == "Resource" && !x.IsNested && x.GetNestedType("Layout") != null);
			if (t != null && t != ResourceType)
			{
				ResourceType = t;
				byId = null;
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}

		static void Load()
		{
			if (byId != null) return;
			if (ResourceType == null)
			{
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.IsDynamic) continue;
					var name = asm.GetName().Name;
					if (name == "Mono.Android" || name == "Libraries") continue;
					Type[] types;
					try { types = asm.GetTypes(); } catch { continue; }
					var t = types.FirstOrDefault(x => x.Name == "Resource" && !x.IsNested && x.GetNestedType("Layout") != null);
					if (t != null) { ResourceType = t; break; }
				}
			}
			var ids = new Dictionary<int, (string, string)>();
			var names = new Dictionary<(string, string), int>();
			if (ResourceType != null)
			{
				foreach (var nested in ResourceType.GetNestedTypes())
				{
					foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
					{
						if (f.FieldType != typeof(int)) continue;
						var value = (int)f.GetValue(null);
						names[(nested.Name, f.Name)] = value;
						if (nested.Name != "Styleable")
							ids[value] = (nested.Name, f.Name);
					}
				}
			}
			byName = names;
			byId = ids;
		}

		public static string Root
		{
			get
			{
				if (root == null)
				{
					var dir = ResourceType != null ? System.IO.Path.GetDirectoryName(ResourceType.Assembly.Location) : AppContext.BaseDirectory;
					root = Directory.Exists(System.IO.Path.Combine(dir, "Resources")) ? dir : AppContext.BaseDirectory;
				}
				return root;
			}
		}

		public static ManifestInfo Manifest
		{
			get
			{
				if (manifest == null)
				{
					var m = new ManifestInfo();
					var path = System.IO.Path.Combine(Root, "Properties", "AndroidManifest.xml");
					if (File.Exists(path))
					{
						var doc = XDocument.Load(path).Root;
						m.Package = (string)doc.Attribute("package") ?? m.Package;
						m.VersionName = (string)doc.Attribute(AndroidNs + "versionName") ?? m.VersionName;
						m.VersionCode = int.TryParse((string)doc.Attribute(AndroidNs + "versionCode"), out var c) ? c : m.VersionCode;
					}
					manifest = m;
				}
				return manifest;
			}
		}

		public static string NameOf(int id)
		{
			Load();
			return byId.TryGetValue(id, out var n) ? n.Name : null;
		}

		public static string KindOf(int id)
		{
			Load();
			return byId.TryGetValue(id, out var n) ? n.Kind : null;
		}

		public static int IdOf(string kind, string name)
		{
			Load();
			if (byName.TryGetValue((kind, name), out var v)) return v;
			throw new Resources.NotFoundException($"No resource {kind}.{name} in the app's R");
		}

		public static bool TryIdOf(string kind, string name, out int id)
		{
			Load();
			return byName.TryGetValue((kind, name), out id);
		}

		static (string Kind, string Name) Require(int id, params string[] kinds)
		{
			Load();
			if (!byId.TryGetValue(id, out var n) || (kinds.Length > 0 && !kinds.Contains(n.Kind)))
				throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
			return n;
		}

		static string FindFile(string folder, string name, params string[] extensions)
		{
			foreach (var ext in extensions)
			{
				var path = System.IO.Path.Combine(Root, "Resources", folder, name + ext);
				if (File.Exists(path)) return path;
			}
			return null;
		}

		public static XElement LoadXml(string folder, int id, string kind)
		{
			var n = Require(id, kind);
			var path = FindFile(folder, n.Name, ".xml") ?? throw new Resources.NotFoundException($"File res/{folder}/{n.Name}.xml from {kind} ID #0x{id:x} not found");
			return XDocument.Load(path).Root;
		}

		static Dictionary<string, string> strings;

		public static string GetString(int id)
		{
			var n = Require(id, "String", "Layout", "Drawable");
			if (n.Kind != "String")
				return "res/" + n.Kind.ToLowerInvariant() + "/" + n.Name + ".xml";
			return GetStringByName(n.Name) ?? throw new Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
		}

		public static string GetStringByName(string name)
		{
			if (strings == null)
			{
				var s = new Dictionary<string, string>();
				// Only the unqualified values folder is read, so locale folders are ignored. Only
				// the \n, \' and \" escapes are undone.
				var dir = System.IO.Path.Combine(Root, "Resources", "values");
				if (Directory.Exists(dir))
					foreach (var file in Directory.GetFiles(dir, "*.xml"))
						foreach (var e in XDocument.Load(file).Root.Elements("string"))
							s[(string)e.Attribute("name")] = e.Value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
				strings = s;
			}
			return strings.TryGetValue(name, out var v) ? v : null;
		}

		public static Drawable GetDrawable(int id)
		{
			var n = Require(id, "Drawable");
			var path = FindFile("drawable", n.Name, ".png", ".jpg", ".xml") ?? throw new Resources.NotFoundException("Drawable resource ID #0x" + id.ToString("x") + " (" + n.Name + ") not shipped");
			// An XML drawable becomes a transparent ColorDrawable. Unlike Android, shapes and
			// selectors are not inflated, and density folders are never searched.
			if (path.EndsWith(".xml"))
				return new ColorDrawable(Color.Transparent) { Name = n.Name };
			var bitmap = BitmapFactory.DecodeFile(path) ?? throw new Resources.NotFoundException("Drawable " + n.Name + " cannot be decoded");
			return new BitmapDrawable(bitmap) { Name = n.Name };
		}

		public static ColorStateList GetColorStateList(int id)
		{
			var n = Require(id, "Drawable", "Color");
			var path = FindFile(n.Kind == "Color" ? "color" : "drawable", n.Name, ".xml") ?? throw new Resources.NotFoundException("Color state list resource ID #0x" + id.ToString("x"));
			// State selectors are ignored: the last item's color becomes the default, and a color
			// given as a reference falls back to black.
			var item = XDocument.Load(path).Root.Elements("item").LastOrDefault();
			var color = (string)item?.Attribute(AndroidNs + "color");
			return new ColorStateList { Name = n.Name, DefaultColor = color != null && color.StartsWith("#") ? Color.ParseColor(color) : Color.Black };
		}

		public static void RequireAnimation(int id)
		{
			// Id 0 passes silently, and the file is only loaded, not built into an animation.
			if (id == 0) return;
			LoadXml("anim", id, "Animation");
		}

		/// <summary>Resolves "@string/x", "@drawable/x", "@+id/x" style references.</summary>
		public static int Reference(string value, string kind)
		{
			var name = value.Substring(value.IndexOf('/') + 1);
			return IdOf(kind, name);
		}

		public static void Reset()
		{
			strings = null;
			manifest = null;
			root = null;
		}
	}
}
