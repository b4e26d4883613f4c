// Stand-in for Android.Views: the view tree (ids, visibility, click and long-click events, layout
// parameters), the layout and menu inflaters that read the app's resource files, menus, windows
// and the display.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256, LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096 }

	[Flags]
	public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

	[Flags]
	public enum WindowManagerFlags { Fullscreen = 0x400, KeepScreenOn = 0x80, TurnScreenOn = 0x200000, TranslucentStatus = 0x4000000, TranslucentNavigation = 0x8000000 }

	[Flags]
	public enum GravityFlags { NoGravity = 0, Center = 17, Left = 3, Right = 5, Top = 48, Bottom = 80 }

	public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

	public enum WindowFeatures { NoTitle = 1 }

	public interface IViewParent : IJavaObject { }

	public partial class View : Java.Lang.Object
	{
		public const int NoId = -1;

		public View(Context context) { Context = context; }
		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Context Context { get; internal set; }
		public virtual int Id { get; set; } = NoId;
		public virtual ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Clickable { get; set; } = true;
		public virtual bool Selected { get; set; }
		public bool Activated { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public StatusBarVisibility SystemUiVisibility { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		public IViewParent Parent => ParentGroup;
		internal ViewGroup ParentGroup { get; set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int MinimumHeight { get; set; }
		public Android.Graphics.Drawables.Drawable Background { get; set; }
		public Android.Content.Res.Resources Resources => (Context ?? AndroidHost.ApplicationContext).Resources;

		/// <summary>The android:onClick method name from the layout, called on the activity.</summary>
		public string OnClickMethod { get; set; }

		/// <summary>Set by the stand-in's hold gesture handlers; the resource name of this view's id.</summary>
		public string IdName => Id == NoId ? null : AppResources.NameOf(Id);

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;

		public partial class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public virtual bool PerformClick()
		{
			var handled = false;
			if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
			if (OnClickMethod != null)
			{
				var owner = AndroidHost.FindActivityOf(Context) ?? throw new InvalidOperationException("Could not find a method " + OnClickMethod + "(View) in the activity");
				var method = owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
					.FirstOrDefault(m => m.GetCustomAttributes(typeof(Java.Interop.ExportAttribute), true).Cast<Java.Interop.ExportAttribute>().Any(a => (a.Name ?? m.Name) == OnClickMethod))
					?? throw new InvalidOperationException("Could not find a method " + OnClickMethod + "(View) in the activity class " + owner.GetType().Name);
				method.Invoke(owner, new object[] { this });
				handled = true;
			}
			return handled;
		}

		public virtual bool PerformLongClick()
		{
			if (LongClick == null) return false;
			var args = new LongClickEventArgs(true);
			LongClick(this, args);
			return args.Handled;
		}

		public bool HasClickHandlers => Click != null || OnClickMethod != null;

		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

		public View FindViewById(int id) => FindViewTraversal(id);

		internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

		public virtual int Height
		{
			get
			{
				// Height never comes from measuring: a positive layout height wins, otherwise the
				// parent's or the screen's, whereas Android reports 0 until the first layout pass.
				if (LayoutParameters != null && LayoutParameters.Height > 0) return LayoutParameters.Height;
				return ParentGroup != null ? ParentGroup.Height : AndroidHost.ScreenHeight;
			}
		}

		public virtual int Width
		{
			get
			{
				if (LayoutParameters != null && LayoutParameters.Width > 0) return LayoutParameters.Width;
				return ParentGroup != null ? ParentGroup.Width : AndroidHost.ScreenWidth;
			}
		}

		public int MeasuredHeight => Height;
		public int MeasuredWidth => Width;

		public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

		public void SetBackgroundResource(int resid) { Background = resid == 0 ? null : Resources.GetDrawable(resid); }

		public void SetBackgroundColor(Android.Graphics.Color color) { Background = new Android.Graphics.Drawables.ColorDrawable(color); }

		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { Background = d; }

		public void SetMinimumHeight(int h) { MinimumHeight = h; }

		/// <summary>
		/// This and the next three methods do nothing here, whereas Android reorders, redraws,
		/// re-lays out or animates the view.
		/// </summary>
		public void BringToFront() { }

		public void Invalidate() { }

		public void RequestLayout() { }

		public void StartAnimation(Java.Lang.Object animation) { }

		public bool IsShown
		{
			get
			{
				for (View v = this; v != null; v = v.ParentGroup)
					if (v.Visibility != ViewStates.Visible) return false;
				return true;
			}
		}
	}

	public partial class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public partial class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public partial class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public int LeftMargin, TopMargin, RightMargin, BottomMargin;
			public void SetMargins(int l, int t, int r, int b) { LeftMargin = l; TopMargin = t; RightMargin = r; BottomMargin = b; }
		}

		internal List<View> Children => children;

		public virtual int ChildCount => children.Count;

		public virtual View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

		public void AddView(View child) => AddView(child, -1);

		public void AddView(View child, int index)
		{
			// Android throws IllegalStateException with this message; this stub throws the base
			// RuntimeException.
			if (child.ParentGroup != null)
				throw new Java.Lang.RuntimeException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.ParentGroup = this;
			if (child.Context == null) child.Context = Context;
			// An index past the end appends here, whereas Android throws
			// IndexOutOfBoundsException.
			if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
		}

		public void AddView(View child, int width, int height)
		{
			child.LayoutParameters = new LayoutParams(width, height);
			AddView(child);
		}

		public void AddView(View child, LayoutParams lp)
		{
			child.LayoutParameters = lp;
			AddView(child);
		}

		public void RemoveView(View child)
		{
			if (children.Remove(child)) child.ParentGroup = null;
		}

		public void RemoveAllViews()
		{
			foreach (var c in children) c.ParentGroup = null;
			children.Clear();
		}

		internal override View FindViewTraversal(int id)
		{
			if (Id == id) return this;
			foreach (var c in ChildViews())
			{
				var v = c.FindViewTraversal(id);
				if (v != null) return v;
			}
			return null;
		}

		/// <summary>The children as they stand now (adapter views lay out their rows first).</summary>
		public virtual IEnumerable<View> ChildViews() => children.ToList();

		/// <summary>A tap on a group that takes no taps itself lands on the one shown child that does (an ad filling its container).</summary>
		public override bool PerformClick()
		{
			// Android's ViewGroup does not pass a click on to its children; this forwarding to the
			// one shown clickable child exists only in this stub.
			if (HasClickHandlers) return base.PerformClick();
			var hit = ChildViews().Where(c => c.Visibility == ViewStates.Visible && c.HasClickHandlers).ToList();
			return hit.Count == 1 && hit[0].PerformClick();
		}
	}

	public partial class ContextMenuContextMenuInfo : Java.Lang.Object { }

	public partial class Display : Java.Lang.Object
	{
		public void GetSize(Android.Graphics.Point size) { size.X = AndroidHost.ScreenWidth; size.Y = AndroidHost.ScreenHeight; }
		/// <summary>
		/// Rotation is guessed from the screen's shape (wider than high gives Rotation90), whereas
		/// Android reports the turn from the device's natural orientation.
		/// </summary>
		public SurfaceOrientation Rotation => AndroidHost.ScreenWidth > AndroidHost.ScreenHeight ? SurfaceOrientation.Rotation90 : SurfaceOrientation.Rotation0;
		public int Width => AndroidHost.ScreenWidth;
		public int Height => AndroidHost.ScreenHeight;
		public void GetMetrics(Android.Util.DisplayMetrics metrics) { metrics.WidthPixels = Width; metrics.HeightPixels = Height; metrics.Density = AndroidHost.Density; }
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay => new Display();
	}

	public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams() : base(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) { }
		public float ScreenBrightness { get; set; } = -1f;
		public WindowManagerFlags Flags { get; set; }
	}

	public partial class Window : Java.Lang.Object
	{
		internal Window(Context context) { DecorView = new Android.Widget.FrameLayout(context); }
		public ViewGroup DecorView { get; }
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
		public void AddFlags(WindowManagerFlags flags) { Attributes.Flags |= flags; }
		public void ClearFlags(WindowManagerFlags flags) { Attributes.Flags &= ~flags; }
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { Attributes.Flags = (Attributes.Flags & ~mask) | (flags & mask); }
		/// <summary>
		/// Returns true and changes nothing, whereas Android throws an AndroidRuntimeException once
		/// content has been added.
		/// </summary>
		public bool RequestFeature(WindowFeatures feature) => true;
	}

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		bool IsVisible { get; }
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetTitle(string title);
	}

	public interface IMenu : IJavaObject
	{
		IMenuItem FindItem(int id);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem GetItem(int index);
		int Size();
		void Clear();
	}

	public partial class MenuItemImpl : Java.Lang.Object, IMenuItem
	{
		public MenuItemImpl(int id, string title) { ItemId = id; TitleFormatted = title; }
		public int ItemId { get; }
		public string TitleFormatted { get; private set; }
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
		public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
	}

	public partial class MenuImpl : Java.Lang.Object, IMenu
	{
		public readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();
		public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
		/// <summary>
		/// The group id and order are ignored, so items keep insertion order, whereas Android sorts
		/// them by order.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title) { var i = new MenuItemImpl(itemId, title); Items.Add(i); return i; }
		public IMenuItem GetItem(int index) => Items[index];
		public int Size() => Items.Count;
		public void Clear() => Items.Clear();
	}

	public partial class MenuInflater : Java.Lang.Object
	{
		public MenuInflater(Context context) { }

		public void Inflate(int menuRes, IMenu menu)
		{
			var root = AppResources.LoadXml("menu", menuRes, "Menu");
			// Items inside nested submenus are added flat to this menu, whereas Android puts them
			// in their own submenu; only id, title and visible are read.
			foreach (var item in root.Descendants("item"))
			{
				var id = (string)item.Attribute(AppResources.AndroidNs + "id");
				var title = (string)item.Attribute(AppResources.AndroidNs + "title") ?? string.Empty;
				if (title.StartsWith("@string/")) title = AppResources.GetString(AppResources.Reference(title, "String"));
				var added = menu.Add(0, id == null ? 0 : AppResources.Reference(id, "Id"), 0, title);
				if ((string)item.Attribute(AppResources.AndroidNs + "visible") == "false") added.SetVisible(false);
			}
		}
	}

	sealed class XmlAttributeSet : Android.Util.IAttributeSet
	{
		readonly XElement element;
		public XmlAttributeSet(XElement element) { this.element = element; }
		public string GetAttributeValue(string ns, string name) => (string)element.Attribute(XName.Get(name, ns ?? string.Empty));
	}

	/// <summary>Builds views from the app's layout files: the element name gives the view class.</summary>
	public partial class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;

		LayoutInflater(Context context) { this.context = context; }

		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public Context Context => context;

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var xml = AppResources.LoadXml("layout", resource, "Layout");
			var view = Create(xml);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		static readonly string[] FrameworkNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };

		public static Type ResolveViewType(string name)
		{
			if (!name.Contains('.'))
			{
				foreach (var ns in FrameworkNamespaces)
				{
					var t = typeof(View).Assembly.GetType(ns + "." + name);
					if (t != null) return t;
				}
			}
			else
			{
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (asm.IsDynamic) continue;
					Type[] types;
					try { types = asm.GetTypes(); } catch { continue; }
					// Fully qualified names match ignoring case, whereas Android loads the class
					// by its exact name.
					var t = types.FirstOrDefault(x => string.Equals(x.FullName, name, StringComparison.OrdinalIgnoreCase));
					if (t != null) return t;
				}
			}
			throw new InflateException("Binary XML file: Error inflating class " + name);
		}

		View Create(XElement e)
		{
			// Only real view classes resolve: include, merge, fragment and view elements throw
			// InflateException here, whereas Android handles them specially.
			var type = ResolveViewType(e.Name.LocalName);
			var attrs = new XmlAttributeSet(e);
			View view;
			var ctor2 = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
			if (ctor2 != null) view = (View)ctor2.Invoke(new object[] { context, attrs });
			else
			{
				var ctor = type.GetConstructor(new[] { typeof(Context) }) ?? throw new InflateException("Binary XML file: Error inflating class " + type.Name);
				view = (View)ctor.Invoke(new object[] { context });
			}
			Apply(view, e);
			if (view is ViewGroup group)
			{
				foreach (var child in e.Elements())
					group.AddView(Create(child));
			}
			else if (e.HasElements)
				throw new InflateException(type.Name + " cannot hold child views");
			return view;
		}

		static int Dimension(string value, int fallback)
		{
			if (value == null) return fallback;
			if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
			if (value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
			var digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
			if (!float.TryParse(digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n)) return fallback;
			// Only dp, dip and sp are scaled, all by Density, so sp ignores font scale and "12pt"
			// becomes 12 pixels; a "@dimen/..." value parses no digits and gives the fallback,
			// whereas Android resolves the resource.
			return value.EndsWith("dp") || value.EndsWith("dip") || value.EndsWith("sp") ? (int)(n * AndroidHost.Density) : (int)n;
		}

		/// <summary>
		/// Reads only id, size, visibility, drawable background, onClick, text, hint, checked and
		/// drawable src; padding, gravity, margins, text size and every other attribute are
		/// ignored, unlike Android.
		/// </summary>
		void Apply(View view, XElement e)
		{
			XNamespace a = AppResources.AndroidNs;
			var id = (string)e.Attribute(a + "id");
			if (id != null) view.Id = AppResources.Reference(id, "Id");
			view.LayoutParameters = new ViewGroup.LayoutParams(
				Dimension((string)e.Attribute(a + "layout_width"), ViewGroup.LayoutParams.MatchParent),
				Dimension((string)e.Attribute(a + "layout_height"), ViewGroup.LayoutParams.WrapContent));
			switch ((string)e.Attribute(a + "visibility"))
			{
				case "invisible": view.Visibility = ViewStates.Invisible; break;
				case "gone": view.Visibility = ViewStates.Gone; break;
			}
			var background = (string)e.Attribute(a + "background");
			if (background != null && background.StartsWith("@drawable/"))
				view.SetBackgroundResource(AppResources.Reference(background, "Drawable"));
			view.OnClickMethod = (string)e.Attribute(a + "onClick");
			if (view is Android.Widget.TextView tv)
			{
				var text = (string)e.Attribute(a + "text");
				if (text != null) tv.Text = text.StartsWith("@string/") ? AppResources.GetString(AppResources.Reference(text, "String")) : text;
				var hint = (string)e.Attribute(a + "hint");
				if (hint != null) tv.Hint = hint.StartsWith("@string/") ? AppResources.GetString(AppResources.Reference(hint, "String")) : hint;
			}
			if (view is Android.Widget.CompoundButton cb && (string)e.Attribute(a + "checked") == "true")
				cb.SetCheckedSilently(true);
			if (view is Android.Widget.ImageView iv)
			{
				var src = (string)e.Attribute(a + "src");
				if (src != null && src.StartsWith("@drawable/"))
					iv.SetImageResource(AppResources.Reference(src, "Drawable"));
			}
		}
	}

	public partial class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message) { }
	}
}
