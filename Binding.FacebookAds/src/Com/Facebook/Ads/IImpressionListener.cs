using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.facebook.ads']/interface[@name='ImpressionListener']"
	[global::Android.Runtime.Register ("com/facebook/ads/ImpressionListener", "", "Com.Facebook.Ads.IImpressionListenerInvoker")]
	public interface IImpressionListener : global::Android.Runtime.IJavaObject, global::System.IDisposable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='ImpressionListener']/method[@name='onLoggingImpression' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.Ad']]"
		[global::Android.Runtime.Register ("onLoggingImpression", "(Lcom/facebook/ads/Ad;)V", "GetOnLoggingImpression_Lcom_facebook_ads_Ad_Handler:Com.Facebook.Ads.IImpressionListenerInvoker, Binding.FacebookAds")]
		void OnLoggingImpression (global::Com.Facebook.Ads.IAd p0);
	}
}
