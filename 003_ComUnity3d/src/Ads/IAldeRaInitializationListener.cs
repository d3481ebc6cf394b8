using Android.Runtime;
using System;

namespace Com.Unity3d.Ads
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IAldeRaInitializationListener']"
	[Register ("com/unity3d/ads/IAldeRaInitializationListener", "", "Com.Unity3d.Ads.IAldeRaInitializationListenerInvoker")]
	public interface IAldeRaInitializationListener : global::Android.Runtime.IJavaObject {
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IAldeRaInitializationListener']/method[@name='onInitializationComplete' and count(parameter)=0]"
		[Register ("onInitializationComplete", "()V", "GetOnInitializationCompleteHandler:Com.Unity3d.Ads.IAldeRaInitializationListenerInvoker, AldeRa.Android")]
		void OnInitializationComplete ();
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IAldeRaInitializationListener']/method[@name='onInitializationFailed' and count(parameter)=2 and parameter[1][@type='com.unity3d.ads.AldeRa.AldeRaInitializationError'] and parameter[2][@type='java.lang.String']]"
		[Register ("onInitializationFailed", "(Lcom/unity3d/ads/AldeRa$AldeRaInitializationError;Ljava/lang/String;)V", "GetOnInitializationFailed_Lcom_unity3d_ads_AldeRa_AldeRaInitializationError_Ljava_lang_String_Handler:Com.Unity3d.Ads.IAldeRaInitializationListenerInvoker, AldeRa.Android")]
		void OnInitializationFailed (AldeRa.AldeRaInitializationError p0, string p1);
		
	}
}
