/*
 * Binds a Java listener that reports volume changes as an int and exposes which stream type it
 * watches through a read-only property.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Unity3d.Services.Core.Device {
	[global::Android.Runtime.Register ("com/unity3d/services/core/device/IVolumeChangeListener", "", "Com.Unity3d.Services.Core.Device.IVolumeChangeListenerInvoker")]
	public interface IVolumeChangeListener : IJavaObject, IDisposable, IJavaPeerable {
		int StreamType {

			// The attribute sits on the getter because Java exposes this as the method
			// getStreamType with signature ()I. Reading the property therefore maps to a Java call
			// that returns an int.
			[global::Android.Runtime.Register ("getStreamType", "()I", "GetGetStreamTypeHandler:Com.Unity3d.Services.Core.Device.IVolumeChangeListenerInvoker, UnityAds.Android")]
			get;
		}


		[global::Android.Runtime.Register ("onVolumeChanged", "(I)V", "GetOnVolumeChanged_IHandler:Com.Unity3d.Services.Core.Device.IVolumeChangeListenerInvoker, UnityAds.Android")]
		void OnVolumeChanged (int p0);
	}
}
