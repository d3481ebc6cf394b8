/*
 * Binds a Java listener that extends IUnityServicesListener and adds callbacks for when a
 * placement's content becomes ready and when its state changes. Because of the base list, any
 * implementer must also provide the inherited listener's members.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Com.Unity3d.Services.Monetization.Placementcontent.Core;

namespace Com.Unity3d.Services.Monetization {
	[global::Android.Runtime.Register ("com/unity3d/services/monetization/IUnityMonetizationListener", "", "Com.Unity3d.Services.Monetization.IUnityMonetizationListenerInvoker")]
	public interface IUnityMonetizationListener : IUnityServicesListener, IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// p1 binds to the Java class PlacementContent in the placementcontent.core package, which
		/// comes in through the using directive above.
		/// </summary>
		[global::Android.Runtime.Register ("onPlacementContentReady", "(Ljava/lang/String;Lcom/unity3d/services/monetization/placementcontent/core/PlacementContent;)V", "GetOnPlacementContentReady_Ljava_lang_String_Lcom_unity3d_services_monetization_placementcontent_core_PlacementContent_Handler:Com.Unity3d.Services.Monetization.IUnityMonetizationListenerInvoker, UnityAds.Android")]
		void OnPlacementContentReady (string p0, PlacementContent p1);

		/// <summary>
		/// p2 and p3 share one nested Java type, UnityMonetization$PlacementContentState, which
		/// binds to the C# nested type UnityMonetization.PlacementContentState. The connector name
		/// spells each $ and / as an underscore, so a change to any parameter type must be mirrored
		/// in both strings.
		/// </summary>
		[global::Android.Runtime.Register ("onPlacementContentStateChange", "(Ljava/lang/String;Lcom/unity3d/services/monetization/placementcontent/core/PlacementContent;Lcom/unity3d/services/monetization/UnityMonetization$PlacementContentState;Lcom/unity3d/services/monetization/UnityMonetization$PlacementContentState;)V", "GetOnPlacementContentStateChange_Ljava_lang_String_Lcom_unity3d_services_monetization_placementcontent_core_PlacementContent_Lcom_unity3d_services_monetization_UnityMonetization_PlacementContentState_Lcom_unity3d_services_monetization_UnityMonetization_PlacementContentState_Handler:Com.Unity3d.Services.Monetization.IUnityMonetizationListenerInvoker, UnityAds.Android")]
		void OnPlacementContentStateChange (string p0, PlacementContent p1, UnityMonetization.PlacementContentState p2, UnityMonetization.PlacementContentState p3);
	}
}
