using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Facebook.Ads {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.facebook.ads']/interface[@name='AdListener']"
	[global::Android.Runtime.Register ("com/facebook/ads/AdListener", "", "Com.Facebook.Ads.IAdListenerInvoker")]
	public interface IAdListener : global::Android.Runtime.IJavaObject, global::System.IDisposable
	{
		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='AdListener']/method[@name='onAdClicked' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.Ad']]"
		[global::Android.Runtime.Register ("onAdClicked", "(Lcom/facebook/ads/Ad;)V", "GetOnAdClicked_Lcom_facebook_ads_Ad_Handler:Com.Facebook.Ads.IAdListenerInvoker, Binding.FacebookAds")]
		void OnAdClicked (global::Com.Facebook.Ads.IAd p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='AdListener']/method[@name='onAdLoaded' and count(parameter)=1 and parameter[1][@type='com.facebook.ads.Ad']]"
		[global::Android.Runtime.Register ("onAdLoaded", "(Lcom/facebook/ads/Ad;)V", "GetOnAdLoaded_Lcom_facebook_ads_Ad_Handler:Com.Facebook.Ads.IAdListenerInvoker, Binding.FacebookAds")]
		void OnAdLoaded (global::Com.Facebook.Ads.IAd p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.facebook.ads']/interface[@name='AdListener']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='com.facebook.ads.Ad'] and parameter[2][@type='com.facebook.ads.AdError']]"
		[global::Android.Runtime.Register ("onError", "(Lcom/facebook/ads/Ad;Lcom/facebook/ads/AdError;)V", "GetOnError_Lcom_facebook_ads_Ad_Lcom_facebook_ads_AdError_Handler:Com.Facebook.Ads.IAdListenerInvoker, Binding.FacebookAds")]
		void OnError (global::Com.Facebook.Ads.IAd p0, global::Com.Facebook.Ads.AdError p1);
	}
}
