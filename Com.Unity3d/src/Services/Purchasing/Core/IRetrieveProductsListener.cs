/*
 * Declares the callback interface that carries a product list from Java to managed code;
 * IPurchasingAdapter.RetrieveProducts receives an implementation of it and reports back through
 * its one method.
 */
using System;
using Android.Runtime;
using Java.Interop;
using System.Collections.Generic;

namespace Com.Unity3d.Services.Purchasing.Core {
	/// <summary>
	/// Java callbacks reach the managed implementation through the invoker type named here, so its
	/// name must match that class exactly.
	/// </summary>
	[global::Android.Runtime.Register ("com/unity3d/services/purchasing/core/IRetrieveProductsListener", "", "Com.Unity3d.Services.Purchasing.Core.IRetrieveProductsListenerInvoker")]
	public interface IRetrieveProductsListener : IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// The Java list is marshalled to IList&lt;Product&gt; per the "Ljava/util/List;"
		/// signature.
		/// </summary>
		[global::Android.Runtime.Register ("onProductsRetrieved", "(Ljava/util/List;)V", "GetOnProductsRetrieved_Ljava_util_List_Handler:Com.Unity3d.Services.Purchasing.Core.IRetrieveProductsListenerInvoker, UnityAds.Android")]
		void OnProductsRetrieved (IList<Product> p0);
	}
}
