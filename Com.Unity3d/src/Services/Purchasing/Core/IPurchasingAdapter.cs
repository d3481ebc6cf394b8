/*
 * Binds a Java interface that managed code implements to carry out purchases and product lookups.
 * Each method receives a listener object through which results go back, instead of returning them.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace Com.Unity3d.Services.Purchasing.Core {
	[global::Android.Runtime.Register ("com/unity3d/services/purchasing/core/IPurchasingAdapter", "", "Com.Unity3d.Services.Purchasing.Core.IPurchasingAdapterInvoker")]
	public interface IPurchasingAdapter : IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// The extras map crosses as java.util.Map with values typed as Java.Lang.Object, so each
		/// value must be a Java peer. Outcomes are reported through p1 rather than returned.
		/// </summary>
		[global::Android.Runtime.Register ("onPurchase", "(Ljava/lang/String;Lcom/unity3d/services/purchasing/core/ITransactionListener;Ljava/util/Map;)V", "GetOnPurchase_Ljava_lang_String_Lcom_unity3d_services_purchasing_core_ITransactionListener_Ljava_util_Map_Handler:Com.Unity3d.Services.Purchasing.Core.IPurchasingAdapterInvoker, UnityAds.Android")]
		void OnPurchase (string p0, ITransactionListener p1, IDictionary<string, Java.Lang.Object> p2);

		/// <summary>
		/// The signature returns void, so retrieved products can only reach the caller through the
		/// IRetrieveProductsListener passed as p0.
		/// </summary>
		[global::Android.Runtime.Register ("retrieveProducts", "(Lcom/unity3d/services/purchasing/core/IRetrieveProductsListener;)V", "GetRetrieveProducts_Lcom_unity3d_services_purchasing_core_IRetrieveProductsListener_Handler:Com.Unity3d.Services.Purchasing.Core.IPurchasingAdapterInvoker, UnityAds.Android")]
		void RetrieveProducts (IRetrieveProductsListener p0);
	}
}
