using System;
using Android.App;

namespace WeldeLia.Androids
{
	[Activity(Theme = "@style/WeldeLia.Theme", MainLauncher = false)]
	public class LoginActivity : Activity
	{
		/// <summary>Raised once a user has logged in; the menu shows the account then.</summary>
		public static event EventHandler UpdateLoginSucceed;
	}
}
