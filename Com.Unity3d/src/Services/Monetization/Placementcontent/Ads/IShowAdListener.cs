/*
 * Binds a Java listener that reports when an ad starts and when it finishes. The finish outcome is
 * given as a value of the nested UnityAds.FinishState type from the imported Com.Unity3d.Ads
 * namespace.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Com.Unity3d.Ads;

namespace Com.Unity3d.Services.Monetization.Placementcontent.Ads {
	[global::Android.Runtime.Register ("com/unity3d/services/monetization/placementcontent/ads/IShowAdListener", "", "Com.Unity3d.Services.Monetization.Placementcontent.Ads.IShowAdListenerInvoker")]
	public interface IShowAdListener : IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// FinishState is the nested Java type UnityAds$FinishState; the "$" in the JNI name marks
		/// nesting and must stay.
		/// </summary>
		[global::Android.Runtime.Register ("onAdFinished", "(Ljava/lang/String;Lcom/unity3d/ads/UnityAds$FinishState;)V", "GetOnAdFinished_Ljava_lang_String_Lcom_unity3d_ads_UnityAds_FinishState_Handler:Com.Unity3d.Services.Monetization.Placementcontent.Ads.IShowAdListenerInvoker, UnityAds.Android")]
		void OnAdFinished (string p0, UnityAds.FinishState p1);

		/// <summary>
		/// Only one string argument, p0, arrives here, per (Ljava/lang/String;)V. The finish
		/// outcome comes only through OnAdFinished.
		/// </summary>
		[global::Android.Runtime.Register ("onAdStarted", "(Ljava/lang/String;)V", "GetOnAdStarted_Ljava_lang_String_Handler:Com.Unity3d.Services.Monetization.Placementcontent.Ads.IShowAdListenerInvoker, UnityAds.Android")]
		void OnAdStarted (string p0);
	}
}
