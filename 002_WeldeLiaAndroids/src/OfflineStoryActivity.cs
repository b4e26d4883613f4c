using Android.App;

namespace WeldeLia.Androids
{
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class OfflineStoryActivity : Activity
	{
	}
}
