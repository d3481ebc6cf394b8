/*
 * Binds a Java listener with one callback for a completed transaction and one for a failed
 * transaction, each receiving a details object of its own type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Unity3d.Services.Purchasing.Core {
	[global::Android.Runtime.Register ("com/unity3d/services/purchasing/core/ITransactionListener", "", "Com.Unity3d.Services.Purchasing.Core.ITransactionListenerInvoker")]
	public interface ITransactionListener : IJavaObject, IDisposable, IJavaPeerable {

		[global::Android.Runtime.Register ("onTransactionComplete", "(Lcom/unity3d/services/purchasing/core/TransactionDetails;)V", "GetOnTransactionComplete_Lcom_unity3d_services_purchasing_core_TransactionDetails_Handler:Com.Unity3d.Services.Purchasing.Core.ITransactionListenerInvoker, UnityAds.Android")]
		void OnTransactionComplete (TransactionDetails p0);

		/// <summary>
		/// Errors arrive as TransactionErrorDetails, a separate Java class from TransactionDetails.
		/// The two callbacks' JNI signatures therefore differ only in that class name.
		/// </summary>
		[global::Android.Runtime.Register ("onTransactionError", "(Lcom/unity3d/services/purchasing/core/TransactionErrorDetails;)V", "GetOnTransactionError_Lcom_unity3d_services_purchasing_core_TransactionErrorDetails_Handler:Com.Unity3d.Services.Purchasing.Core.ITransactionListenerInvoker, UnityAds.Android")]
		void OnTransactionError (TransactionErrorDetails p0);
	}
}
