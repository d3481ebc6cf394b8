using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Unity3d.Ads
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IUnityAdsLoadListener']"
	[Register ("com/unity3d/ads/IUnityAdsLoadListener", "", "Com.Unity3d.Ads.IUnityAdsLoadListenerInvoker")]
	public interface IUnityAdsLoadListener : global::Android.Runtime.IJavaObject {


		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IUnityAdsLoadListener']/method[@name='onUnityAdsAdLoaded' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onUnityAdsAdLoaded", "(Ljava/lang/String;)V", "GetOnUnityAdsAdLoaded_Ljava_lang_String_Handler:Com.Unity3d.Ads.IUnityAdsLoadListenerInvoker, UnityAds.Android")]
		void OnUnityAdsAdLoaded (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IUnityAdsLoadListener']/method[@name='onUnityAdsFailedToLoad' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onUnityAdsFailedToLoad", "(Ljava/lang/String;)V", "GetOnUnityAdsFailedToLoad_Ljava_lang_String_Handler:Com.Unity3d.Ads.IUnityAdsLoadListenerInvoker, UnityAds.Android")]
		void OnUnityAdsFailedToLoad (string p0);

	}
}
