/*
 * Binds a Java metrics interface that managed code implements to receive named events, either
 * alone or with a set of string tags.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace Com.Unity3d.Services.Core.Request {
	[global::Android.Runtime.Register ("com/unity3d/services/core/request/ISDKMetrics", "", "Com.Unity3d.Services.Core.Request.ISDKMetricsInvoker")]
	public interface ISDKMetrics : IJavaObject, IDisposable, IJavaPeerable {

		[global::Android.Runtime.Register ("sendEvent", "(Ljava/lang/String;)V", "GetSendEvent_Ljava_lang_String_Handler:Com.Unity3d.Services.Core.Request.ISDKMetricsInvoker, UnityAds.Android")]
		void SendEvent (string p0);

		/// <summary>
		/// The managed IDictionary&lt;string, string&gt; crosses as java.util.Map, as
		/// Ljava/util/Map; in the signature shows. The key and value types do not appear in the JNI
		/// signature.
		/// </summary>
		[global::Android.Runtime.Register ("sendEventWithTags", "(Ljava/lang/String;Ljava/util/Map;)V", "GetSendEventWithTags_Ljava_lang_String_Ljava_util_Map_Handler:Com.Unity3d.Services.Core.Request.ISDKMetricsInvoker, UnityAds.Android")]
		void SendEventWithTags (string p0, IDictionary<string, string> p1);
	}
}
