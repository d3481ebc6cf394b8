/*
 * Binds a Java interface with two no-argument callbacks, one for gaining and one for losing a
 * connection, so managed code can implement it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Unity3d.Services.Core.Connectivity {
	/// <summary>
	/// The first argument is the Java type path written with slashes. The third names the invoker
	/// type that wraps Java-side implementations for managed callers.
	/// </summary>
	[global::Android.Runtime.Register ("com/unity3d/services/core/connectivity/IConnectivityListener", "", "Com.Unity3d.Services.Core.Connectivity.IConnectivityListenerInvoker")]
	public interface IConnectivityListener : IJavaObject, IDisposable, IJavaPeerable {

		[global::Android.Runtime.Register ("onConnected", "()V", "GetOnConnectedHandler:Com.Unity3d.Services.Core.Connectivity.IConnectivityListenerInvoker, UnityAds.Android")]
		void OnConnected ();

		[global::Android.Runtime.Register ("onDisconnected", "()V", "GetOnDisconnectedHandler:Com.Unity3d.Services.Core.Connectivity.IConnectivityListenerInvoker, UnityAds.Android")]
		void OnDisconnected ();
	}
}
