// Stand-in for Android.Widget: text, image and compound views, layouts, adapter views that ask
// their adapter for rows as Android does (recycling a row's view for the same position and view
// type), expandable lists, toasts and popup windows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Content.Res;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

	public partial class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		/// <summary>
		/// Here and in the other views the attribute set is ignored, so only what the inflater
		/// applies takes effect, whereas Android reads every attribute in the constructor.
		/// </summary>
		public LinearLayout(Context context, IAttributeSet attrs) : base(context) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Orientation Orientation { get; set; }
	}

	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public partial class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public partial class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public partial class TableLayout : LinearLayout
	{
		public TableLayout(Context context) : base(context) { }
		public TableLayout(Context context, IAttributeSet attrs) : base(context) { }
	}

	public partial class TableRow : LinearLayout
	{
		public TableRow(Context context) : base(context) { }
	}

	public partial class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
	}

	public partial class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
	}

	public partial class TextView : View
	{
		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context) { }
		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		string text = string.Empty;
		Java.Lang.ICharSequence formatted;

		public virtual string Text
		{
			get => text;
			set
			{
				var old = text;
				text = value ?? string.Empty;
				formatted = null;
				// Fires only when the text differs and carries just the new text, whereas Android
				// notifies text watchers on every set with start and count values.
				if (old != text) TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text));
			}
		}

		public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

		public Java.Lang.ICharSequence TextFormatted
		{
			get => formatted ?? new Java.Lang.String(text);
			set { Text = value?.ToString(); formatted = value; }
		}

		public string Hint { get; set; }
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public ColorStateList TextColors { get; private set; }
		public float TextSize { get; private set; }
		public Typeface Typeface { get; set; } = Typeface.Default;
		public int MinHeight { get; private set; }
		public float LineSpacingExtra { get; private set; }
		public float LineSpacingMultiplier { get; private set; } = 1f;

		public void SetText(int resid) => Text = Resources.GetString(resid);
		/// <summary>
		/// In these overloads the buffer type is ignored.
		/// </summary>
		public void SetText(Java.Lang.ICharSequence value, BufferType type) => TextFormatted = value;
		public void SetText(string value, BufferType type) => Text = value;
		public void SetTextColor(Color color) { CurrentTextColor = color; TextColors = null; }
		public void SetTextColor(ColorStateList colors) { TextColors = colors; CurrentTextColor = colors.DefaultColor; }
		/// <summary>
		/// The unit is ignored, so SetTextSize(Sp, 14) leaves TextSize at 14, whereas Android
		/// converts the size to pixels.
		/// </summary>
		public void SetTextSize(ComplexUnitType unit, float size) { TextSize = size; }
		/// <summary>
		/// Only Bold is honoured, as the default bold face; other styles keep tf or the default,
		/// whereas Android derives a styled typeface from tf.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = style == TypefaceStyle.Bold ? Typeface.DefaultBold : (tf ?? Typeface.Default); }
		public void SetMinHeight(int minHeight) { MinHeight = minHeight; }
		public void SetLineSpacing(float add, float mult) { LineSpacingExtra = add; LineSpacingMultiplier = mult; }

		/// <summary>The text as the screen shows it, with each image span drawn as [its drawable].</summary>
		public string DisplayText
		{
			get
			{
				if (formatted is Android.Text.SpannableStringBuilder sb && sb.Spans.Count > 0)
				{
					var s = sb.ToString();
					foreach (var span in sb.Spans.OrderByDescending(x => x.Start))
						s = s.Substring(0, span.Start) + "[" + span.What + "]" + s.Substring(span.End);
					return s;
				}
				return text;
			}
		}
	}

	public partial class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context) { }
	}

	public partial class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context) { }
		protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public partial class CompoundButton : Button
	{
		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context) { }

		public partial class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}

		bool isChecked;
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public virtual bool Checked
		{
			get => isChecked;
			set
			{
				if (isChecked == value) return;
				isChecked = value;
				if (value && this is RadioButton && ParentGroup is RadioGroup group)
					foreach (var other in group.Children.OfType<RadioButton>().Where(r => r != this))
						other.Checked = false;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}

		internal void SetCheckedSilently(bool value) { isChecked = value; }

		public virtual void Toggle() { Checked = !Checked; }

		public override bool PerformClick()
		{
			Toggle();
			return base.PerformClick();
		}
	}

	public partial class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context) { }
	}

	public partial class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context) { }
		public override void Toggle() { if (!Checked) Checked = true; }
	}

	public partial class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context) { }
	}

	public partial class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context) : base(context) { }
	}

	public partial class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context) { }
		protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public sealed partial class ScaleType : Java.Lang.Object
		{
			readonly string name;
			ScaleType(string name) { this.name = name; }
			public static readonly ScaleType FitXy = new ScaleType("FitXy");
			public static readonly ScaleType FitCenter = new ScaleType("FitCenter");
			public static readonly ScaleType CenterCrop = new ScaleType("CenterCrop");
			public static readonly ScaleType Matrix = new ScaleType("Matrix");
			public override string ToString() => name;
		}

		public virtual Drawable Drawable { get; private set; }
		public ScaleType CurrentScaleType { get; private set; }

		public virtual void SetImageResource(int resId) { Drawable = resId == 0 ? null : Resources.GetDrawable(resId); }
		public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; }
		public virtual void SetImageBitmap(Bitmap bm) { Drawable = bm == null ? null : new BitmapDrawable(bm); }
		public void SetScaleType(ScaleType scaleType) { CurrentScaleType = scaleType; }
		public Android.Graphics.Matrix ImageMatrix { get; set; } = new Android.Graphics.Matrix();
	}

	public partial class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
		public ImageButton(Context context, IAttributeSet attrs) : base(context) { }
	}

	public partial class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context) { }
		public int Max { get; set; } = 100;
		public bool Indeterminate { get; set; }
		int progress;
		public virtual int Progress
		{
			get => progress;
			set => SetProgressInternal(value, false);
		}

		internal virtual void SetProgressInternal(int value, bool fromUser)
		{
			progress = Math.Max(0, Math.Min(Max, value));
		}
	}

	public partial class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context) { }
		public int KeyProgressIncrement { get; set; } = 1;

		public partial class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}

		public partial class StartTrackingTouchEventArgs : EventArgs
		{
			public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
			public SeekBar SeekBar { get; }
		}

		public partial class StopTrackingTouchEventArgs : EventArgs
		{
			public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
			public SeekBar SeekBar { get; }
		}

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

		internal override void SetProgressInternal(int value, bool fromUser)
		{
			var old = Progress;
			base.SetProgressInternal(value, fromUser);
			if (old != Progress) ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));
		}

		/// <summary>The user drags the thumb to a value and lets go.</summary>
		public void SeekAsUser(int value)
		{
			StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
			SetProgressInternal(value, true);
			StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
		}
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
		int GetItemViewType(int position);
		bool HasStableIds { get; }
		bool IsEmpty { get; }
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter { }

	public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		public BaseAdapter() { }
		protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType(int position) => 0;
		public virtual bool HasStableIds => false;
		public virtual bool IsEmpty => Count == 0;
		internal event Action DataSetChanged;
		/// <summary>
		/// Invalidation is reported as a plain change, whereas Android tells observers separately
		/// that the data is no longer valid.
		/// </summary>
		public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
		public virtual void NotifyDataSetInvalidated() => DataSetChanged?.Invoke();
	}

	public abstract partial class BaseAdapter<T> : BaseAdapter
	{
		public BaseAdapter() { }
		protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
	}

	public abstract partial class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public partial class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public partial class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
			public bool Handled { get; set; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public partial class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		protected abstract IAdapter RawAdapter { get; }

		int first;
		bool dirty;
		bool layoutPosted;
		int reportedSelection = -1;
		readonly Dictionary<int, (int Type, View View)> recycled = new Dictionary<int, (int, View)>();
		protected readonly List<int> RowPositions = new List<int>();

		/// <summary>How many rows are on screen at once.</summary>
		protected virtual int VisibleRows => 60;

		protected void AdapterReplaced(BaseAdapter oldAdapter, IAdapter newAdapter)
		{
			if (oldAdapter != null) oldAdapter.DataSetChanged -= MarkDirty;
			if (newAdapter is BaseAdapter b) b.DataSetChanged += MarkDirty;
			recycled.Clear();
			first = 0;
			reportedSelection = -1;
			MarkDirty();
		}

		protected void MarkDirty()
		{
			dirty = true;
			if (!layoutPosted)
			{
				layoutPosted = true;
				MainLoop.Post(() => { layoutPosted = false; EnsureLayout(); });
			}
		}

		protected bool IsLayingOut { get; private set; }

		public void EnsureLayout()
		{
			if (!dirty || IsLayingOut) return;
			dirty = false;
			IsLayingOut = true;
			try { Layout(); }
			finally { IsLayingOut = false; }
			AfterLayout();
		}

		protected virtual void Layout()
		{
			RemoveAllViews();
			RowPositions.Clear();
			var adapter = RawAdapter;
			if (adapter == null) return;
			var count = adapter.Count;
			if (first >= count) first = Math.Max(0, count - 1);
			for (int i = first; i < count && RowPositions.Count < VisibleRows; i++)
			{
				var view = ObtainView(adapter, i);
				if (view == null) continue;
				AddView(view);
				RowPositions.Add(i);
			}
		}

		protected View ObtainView(IAdapter adapter, int position)
		{
			var type = adapter.GetItemViewType(position);
			// A view is reused only for the same position and view type, whereas Android's
			// recycler hands any scrapped view of the matching type to any position.
			View convert = recycled.TryGetValue(position, out var r) && r.Type == type ? r.View : null;
			if (convert?.ParentGroup != null) convert.ParentGroup.RemoveView(convert);
			var view = adapter.GetView(position, convert, this);
			if (view != null)
			{
				if (view.ParentGroup != null) view.ParentGroup.RemoveView(view);
				recycled[position] = (type, view);
			}
			return view;
		}

		protected virtual void AfterLayout()
		{
			// Only a Gallery reports a selection here, and the id it passes is the position rather
			// than the adapter's item id that Android passes.
			if (this is Gallery && RawAdapter != null && RawAdapter.Count > 0 && reportedSelection != first)
			{
				reportedSelection = first;
				ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), first, first));
			}
		}

		/// <summary>
		/// Reading the children forces any pending layout first, whereas Android returns what the
		/// last layout pass left.
		/// </summary>
		public override int ChildCount { get { EnsureLayout(); return base.ChildCount; } }

		public override View GetChildAt(int index) { EnsureLayout(); return base.GetChildAt(index); }

		public override IEnumerable<View> ChildViews() { EnsureLayout(); return base.ChildViews(); }

		public int FirstVisiblePosition { get { EnsureLayout(); return RowPositions.Count > 0 ? RowPositions[0] : first; } }

		public int LastVisiblePosition { get { EnsureLayout(); return RowPositions.Count > 0 ? RowPositions[RowPositions.Count - 1] : first - 1; } }

		/// <summary>
		/// Returns the first laid-out position, whereas Android keeps a separate selection that is
		/// -1 when nothing is selected, as in touch mode.
		/// </summary>
		public int SelectedItemPosition => first;

		public int Count => RawAdapter?.Count ?? 0;

		public virtual void SetSelection(int position)
		{
			first = Math.Max(0, position);
			MarkDirty();
		}

		public IReadOnlyList<int> VisiblePositions { get { EnsureLayout(); return RowPositions.ToList(); } }

		View RowView(int position)
		{
			EnsureLayout();
			var index = RowPositions.IndexOf(position);
			// A row off screen is scrolled to the top before the tap, which Android's item click
			// does not do.
			if (index < 0)
			{
				SetSelection(position);
				EnsureLayout();
				index = RowPositions.IndexOf(position);
			}
			return index < 0 ? null : base.GetChildAt(index);
		}

		/// <summary>A tap on row N, as the user does it.</summary>
		public virtual bool PerformItemClick(int position)
		{
			if (RawAdapter == null || position < 0 || position >= RawAdapter.Count) throw new ArgumentOutOfRangeException(nameof(position));
			var view = RowView(position);
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, RawAdapter.GetItemId(position)));
			return true;
		}

		/// <summary>A hold on row N, as the user does it.</summary>
		public bool PerformItemLongClick(int position)
		{
			if (RawAdapter == null || position < 0 || position >= RawAdapter.Count) throw new ArgumentOutOfRangeException(nameof(position));
			var view = RowView(position);
			if (ItemLongClick == null) return false;
			var args = new ItemLongClickEventArgs(true, this, view, position, RawAdapter.GetItemId(position));
			ItemLongClick(this, args);
			return args.Handled;
		}
	}

	public abstract partial class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView(Context context) : base(context) { }
		T adapter;
		public virtual T Adapter
		{
			get => adapter;
			set
			{
				var old = adapter as BaseAdapter;
				adapter = value;
				AdapterReplaced(old, value);
			}
		}
		protected override IAdapter RawAdapter => adapter;
	}

	public partial class AbsListView : AdapterView<IListAdapter>
	{
		public AbsListView(Context context) : base(context) { }

		public partial class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
			{ View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}

		public event EventHandler<ScrollEventArgs> Scroll;
		public ChoiceMode ChoiceMode { get; set; }

		protected override void AfterLayout()
		{
			base.AfterLayout();
			Scroll?.Invoke(this, new ScrollEventArgs(this, FirstVisiblePosition, RowPositions.Count, Count));
		}
	}

	public partial class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context) { }
	}

	public partial class GridView : AbsListView
	{
		public GridView(Context context) : base(context) { }
		public GridView(Context context, IAttributeSet attrs) : base(context) { }
		public int NumColumns { get; set; } = 2;
	}

	public partial class AbsSpinner : AdapterView<ISpinnerAdapter>
	{
		public AbsSpinner(Context context) : base(context) { }
	}

	/// <summary>Shows one page at a time: the selected one.</summary>
	public partial class Gallery : AbsSpinner
	{
		public Gallery(Context context) : base(context) { }
		public Gallery(Context context, IAttributeSet attrs) : base(context) { }
		protected override int VisibleRows => 1;
		public int AnimationDuration { get; private set; }
		public bool CallbackDuringFling { get; private set; }
		public void SetAnimationDuration(int animationDurationMillis) { AnimationDuration = animationDurationMillis; }
		public void SetCallbackDuringFling(bool shouldCallback) { CallbackDuringFling = shouldCallback; }
		/// <summary>
		/// Spacing is ignored, unlike Android.
		/// </summary>
		public void SetSpacing(int spacing) { }

		public override bool PerformItemClick(int position)
		{
			if (position != FirstVisiblePosition) SetSelection(position);
			EnsureLayout();
			return base.PerformItemClick(position);
		}
	}

	public interface IExpandableListAdapter : IJavaObject
	{
		int GroupCount { get; }
		int GetChildrenCount(int groupPosition);
		Java.Lang.Object GetGroup(int groupPosition);
		Java.Lang.Object GetChild(int groupPosition, int childPosition);
		long GetGroupId(int groupPosition);
		long GetChildId(int groupPosition, int childPosition);
		bool HasStableIds { get; }
		View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
		View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
		bool IsChildSelectable(int groupPosition, int childPosition);
	}

	public abstract partial class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
	{
		public BaseExpandableListAdapter() { }
		protected BaseExpandableListAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public abstract int GroupCount { get; }
		public abstract int GetChildrenCount(int groupPosition);
		public abstract Java.Lang.Object GetGroup(int groupPosition);
		public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
		public abstract long GetGroupId(int groupPosition);
		public abstract long GetChildId(int groupPosition, int childPosition);
		public abstract bool HasStableIds { get; }
		public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
		public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
		public abstract bool IsChildSelectable(int groupPosition, int childPosition);
		internal event Action DataSetChanged;
		public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
	}

	/// <summary>Lays out each group, and each expanded group's children, from its adapter.</summary>
	public partial class ExpandableListView : ListView
	{
		public ExpandableListView(Context context) : base(context) { }
		public ExpandableListView(Context context, IAttributeSet attrs) : base(context) { }

		public partial class ChildClickEventArgs : EventArgs
		{
			public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
			{ Handled = handled; Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
			public bool Handled { get; set; }
			public ExpandableListView Parent { get; }
			public View ClickedView { get; }
			public int GroupPosition { get; }
			public int ChildPosition { get; }
			public long Id { get; }
		}

		public event EventHandler<ChildClickEventArgs> ChildClick;

		IExpandableListAdapter expandableAdapter;
		readonly HashSet<int> expanded = new HashSet<int>();
		readonly Dictionary<(int, int), View> recycledRows = new Dictionary<(int, int), View>();
		readonly List<(int Group, int Child, View View)> rows = new List<(int, int, View)>();

		public IExpandableListAdapter ExpandableListAdapter => expandableAdapter;

		public void SetAdapter(IExpandableListAdapter adapter)
		{
			if (expandableAdapter is BaseExpandableListAdapter old) old.DataSetChanged -= MarkDirty;
			expandableAdapter = adapter;
			if (adapter is BaseExpandableListAdapter b) b.DataSetChanged += MarkDirty;
			recycledRows.Clear();
			expanded.Clear();
			MarkDirty();
		}

		/// <summary>
		/// With no plain adapter, Count is 0 and PerformItemClick throws for any position, whereas
		/// Android's ExpandableListView exposes a wrapping adapter over groups and children.
		/// </summary>
		protected override IAdapter RawAdapter => null;

		public bool ExpandGroup(int groupPosition)
		{
			if (!expanded.Add(groupPosition)) return false;
			if (!IsLayingOut) MarkDirty();
			return true;
		}

		public bool CollapseGroup(int groupPosition)
		{
			if (!expanded.Remove(groupPosition)) return false;
			if (!IsLayingOut) MarkDirty();
			return true;
		}

		public bool IsGroupExpanded(int groupPosition) => expanded.Contains(groupPosition);

		View Obtain((int, int) key, Func<View, View> make)
		{
			recycledRows.TryGetValue(key, out var convert);
			if (convert?.ParentGroup != null) convert.ParentGroup.RemoveView(convert);
			var view = make(convert);
			if (view != null)
			{
				if (view.ParentGroup != null) view.ParentGroup.RemoveView(view);
				recycledRows[key] = view;
			}
			return view;
		}

		protected override void Layout()
		{
			RemoveAllViews();
			rows.Clear();
			var adapter = expandableAdapter;
			if (adapter == null) return;
			for (int g = 0; g < adapter.GroupCount; g++)
			{
				var gv = Obtain((g, -1), c => adapter.GetGroupView(g, expanded.Contains(g), c, this));
				if (gv != null) { AddView(gv); rows.Add((g, -1, gv)); }
				if (!expanded.Contains(g)) continue;
				var n = adapter.GetChildrenCount(g);
				for (int c = 0; c < n; c++)
				{
					var cv = Obtain((g, c), conv => adapter.GetChildView(g, c, c == n - 1, conv, this));
					if (cv != null) { AddView(cv); rows.Add((g, c, cv)); }
				}
			}
		}

		/// <summary>
		/// Empty, so no Scroll event is raised after layout, unlike the other lists here and unlike
		/// Android.
		/// </summary>
		protected override void AfterLayout() { }

		/// <summary>The laid-out rows: group index, child index (-1 for a group header) and view.</summary>
		public IReadOnlyList<(int Group, int Child, View View)> Rows { get { EnsureLayout(); return rows.ToList(); } }

		/// <summary>A tap on child C of group G, as the user does it.</summary>
		public bool PerformChildClick(int groupPosition, int childPosition)
		{
			EnsureLayout();
			var row = rows.FirstOrDefault(r => r.Group == groupPosition && r.Child == childPosition);
			if (row.View == null) throw new ArgumentOutOfRangeException(nameof(childPosition), "No such child on screen");
			if (ChildClick == null) return false;
			var args = new ChildClickEventArgs(true, this, row.View, groupPosition, childPosition, expandableAdapter.GetChildId(groupPosition, childPosition));
			ChildClick(this, args);
			return args.Handled;
		}
	}

	public partial class Toast : Java.Lang.Object
	{
		public string Text { get; private set; }
		public ToastLength Duration { get; private set; }
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { Text = text, Duration = duration };
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast { Text = context.Resources.GetString(resId), Duration = duration };
		public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast { Text = text?.ToString(), Duration = duration };
		public void Show() => AndroidHost.ShowToast(Text);
	}

	public partial class PopupWindow : Java.Lang.Object
	{
		public PopupWindow(View contentView, int width, int height) { ContentView = contentView; Width = width; Height = height; }
		public View ContentView { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool OutsideTouchable { get; set; }
		public bool Focusable { get; set; }
		public bool IsShowing { get; private set; }
		public View Anchor { get; private set; }
		public event EventHandler DismissEvent;
		/// <summary>
		/// The drawable is ignored, unlike Android.
		/// </summary>
		public void SetBackgroundDrawable(Drawable background) { }
		public void ShowAsDropDown(View anchor) => ShowAsDropDown(anchor, 0, 0);
		/// <summary>
		/// The offsets are ignored, and a popup already showing is opened with the host again,
		/// whereas Android returns at once when it is already showing.
		/// </summary>
		public void ShowAsDropDown(View anchor, int xoff, int yoff) { Anchor = anchor; IsShowing = true; AndroidHost.OpenPopup(this); }
		public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) { Anchor = parent; IsShowing = true; AndroidHost.OpenPopup(this); }
		public void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			AndroidHost.ClosePopup(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Android.Text
{
	public partial class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(string text) { Text = text; }
		public string Text { get; }
	}
}
