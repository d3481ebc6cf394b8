using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Unity3d.Ads
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IAldeRaLoadListener']"
	[Register ("com/unity3d/ads/IAldeRaLoadListener", "", "Com.Unity3d.Ads.IAldeRaLoadListenerInvoker")]
	public interface IAldeRaLoadListener : global::Android.Runtime.IJavaObject {


		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IAldeRaLoadListener']/method[@name='onAldeRaAdLoaded' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAldeRaAdLoaded", "(Ljava/lang/String;)V", "GetOnAldeRaAdLoaded_Ljava_lang_String_Handler:Com.Unity3d.Ads.IAldeRaLoadListenerInvoker, AldeRa.Android")]
		void OnAldeRaAdLoaded (string p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.unity3d.ads']/interface[@name='IAldeRaLoadListener']/method[@name='onAldeRaFailedToLoad' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onAldeRaFailedToLoad", "(Ljava/lang/String;)V", "GetOnAldeRaFailedToLoad_Ljava_lang_String_Handler:Com.Unity3d.Ads.IAldeRaLoadListenerInvoker, AldeRa.Android")]
		void OnAldeRaFailedToLoad (string p0);

	}
}
