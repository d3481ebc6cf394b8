using Android.Runtime;
using System;

namespace Com.Unity3d.Ads
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IUnityAdsInitializationListener']"
	[Register ("com/unity3d/ads/IUnityAdsInitializationListener", "", "Com.Unity3d.Ads.IUnityAdsInitializationListenerInvoker")]
	public interface IUnityAdsInitializationListener : global::Android.Runtime.IJavaObject {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IUnityAdsInitializationListener']/method[@name='onInitializationComplete' and count(parameter)=0]"
		[Register ("onInitializationComplete", "()V", "GetOnInitializationCompleteHandler:Com.Unity3d.Ads.IUnityAdsInitializationListenerInvoker, UnityAds.Android")]
		void OnInitializationComplete ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IUnityAdsInitializationListener']/method[@name='onInitializationFailed' and count(parameter)=2 and parameter[1][@type='com.unity3d.ads.UnityAds.UnityAdsInitializationError'] and parameter[2][@type='java.lang.String']]"
		[Register ("onInitializationFailed", "(Lcom/unity3d/ads/UnityAds$UnityAdsInitializationError;Ljava/lang/String;)V", "GetOnInitializationFailed_Lcom_unity3d_ads_UnityAds_UnityAdsInitializationError_Ljava_lang_String_Handler:Com.Unity3d.Ads.IUnityAdsInitializationListenerInvoker, UnityAds.Android")]
		void OnInitializationFailed (UnityAds.UnityAdsInitializationError p0, string p1);
		
	}
}
