using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.facebook.ads']/interface[@name='Ad']"
	[global::Android.Runtime.Register ("com/facebook/ads/Ad", "", "Com.Facebook.Ads.IAdInvoker")]
	public interface IAd : global::Android.Runtime.IJavaObject, global::System.IDisposable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='Ad']/method[@name='destroy' and count(parameter)=0]"
		[global::Android.Runtime.Register ("destroy", "()V", "GetDestroyHandler:Com.Facebook.Ads.IAdInvoker, Binding.FacebookAds")]
		void Destroy ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='Ad']/method[@name='loadAd' and count(parameter)=0]"
		[global::Android.Runtime.Register ("loadAd", "()V", "GetLoadAdHandler:Com.Facebook.Ads.IAdInvoker, Binding.FacebookAds")]
		void LoadAd ();
	}
}
