// Stand-in for the RadialProgress library: a round progress view holding a value between its
// minimum and maximum; nothing is drawn.
using Android.Content;
using Android.Views;

namespace RadialProgress
{
	public enum RadialProgressViewStyle { Big, Small, Tiny }

	public partial class RadialProgressView : View
	{
		float value;

		public RadialProgressView(Context context, float minValue = 0f, float maxValue = 100f, RadialProgressViewStyle progressType = RadialProgressViewStyle.Big) : base(context)
		{
			MinValue = minValue;
			MaxValue = maxValue;
			ProgressType = progressType;
		}

		public float MinValue { get; }
		public float MaxValue { get; }
		public RadialProgressViewStyle ProgressType { get; }

		public float Value
		{
			get => value;
			set => this.value = value < MinValue ? MinValue : value > MaxValue ? MaxValue : value;
		}

		public bool IsDone => Value >= MaxValue;
	}
}
