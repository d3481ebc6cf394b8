/*
 * Binds a Java callback interface so managed code can implement it and be told the outcome of SDK
 * initialization: one method for success, one for failure.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Unity3d.Services.Core.Configuration {
	[global::Android.Runtime.Register ("com/unity3d/services/core/configuration/IInitializationListener", "", "Com.Unity3d.Services.Core.Configuration.IInitializationListenerInvoker")]
	public interface IInitializationListener : IJavaObject, IDisposable, IJavaPeerable {

		[global::Android.Runtime.Register ("onSdkInitialized", "()V", "GetOnSdkInitializedHandler:Com.Unity3d.Services.Core.Configuration.IInitializationListenerInvoker, UnityAds.Android")]
		void OnSdkInitialized ();

		/// <summary>
		/// The JNI signature (Ljava/lang/String;I)V maps p0 to java.lang.String and p1 to a Java
		/// int, and the method returns void. Changing either parameter type here means changing
		/// this string and the connector name as well.
		/// </summary>
		[global::Android.Runtime.Register ("onSdkInitializationFailed", "(Ljava/lang/String;I)V", "GetOnSdkInitializationFailed_Ljava_lang_String_IHandler:Com.Unity3d.Services.Core.Configuration.IInitializationListenerInvoker, UnityAds.Android")]
		void OnSdkInitializationFailed (string p0, int p1);
	}
}
