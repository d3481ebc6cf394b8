/*
 * Exposes a Java class's static methods to managed code through JNI. Each static wrapper turns its
 * managed arguments into JNI argument values and calls the matching Java method by its
 * name-and-signature string through the shared peer-member table. It then releases whatever
 * references it created. None of the wrappers returns a value; each passes a WebViewCallback
 * handle on to Java, so any reply comes back through that callback. The instance members only bind
 * managed peers to Java objects of this class, and the static calls need no instance.
 */
using Android.Runtime;
using Com.Unity3d.Services.Core.Webview.Bridge;
using Java.Interop;
using System;

namespace Com.Unity3d.Services.AR.Api
{
	[global::Android.Runtime.Register ("com/unity3d/services/ar/api/AR", DoNotGenerateAcw=true)]
	public class AR : global::Java.Lang.Object {
		/// <summary>
		/// Shared lookup table for the Java class at this JNI path. Every static call, the
		/// constructor and the threshold properties resolve their class and method IDs through it,
		/// so the path must match the Java class exactly or lookups fail at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/unity3d/services/ar/api/AR", typeof (AR));

		/// <summary>
		/// Raw JNI class handle, read from the same peer type the other members use.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's table makes base-class instance calls resolve against this Java
		/// class instead of Java.Lang.Object's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The base Java.Lang.Object uses this class handle and the managed type below to tell
		/// whether a call targets exactly this class or a subclass; both come from _members so they
		/// stay in step.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether this peer takes over that JNI
		/// reference or leaves it with the caller.
		/// </summary>
		protected AR (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe AR () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the base constructor already bound a Java object, so a
			// second Java object is not created.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance builds the Java object through its no-argument constructor.
			// SetHandle then makes this peer own the returned local reference. Only after that
			// does FinishCreateInstance complete creation against the bound peer.
			JniObjectReference reference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[Register ("addAnchor", "(Ljava/lang/String;Ljava/lang/String;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void AddAnchor (string identifier, string matrix, WebViewCallback callback)
		{
			// Both strings become JNI local references before the try block, so the finally block
			// can delete them whether or not the call throws.
			IntPtr native_identifier = JNIEnv.NewString (identifier);
			IntPtr native_matrix = JNIEnv.NewString (matrix);
			try {
				// The three slots must follow the JNI signature order: identifier, matrix,
				// callback.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_identifier);
				__args [1] = new JniArgumentValue (native_matrix);
				// A null callback is sent to Java as a null reference instead of failing on the
				// cast.
				__args [2] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// The lookup key is the Java method name joined to its JNI signature with a dot;
				// any mismatch with the Java side fails at run time, not at compile time.
				_members.StaticMethods.InvokeVoidMethod ("addAnchor.(Ljava/lang/String;Ljava/lang/String;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				// Local references are freed here even if the Java method throws.
				JNIEnv.DeleteLocalRef (native_identifier);
				JNIEnv.DeleteLocalRef (native_matrix);
				// KeepAlive keeps the managed callback reachable until the call has returned, so
				// its handle, already passed above, cannot be collected mid-call.
				GC.KeepAlive (callback);
			}
		}


		[Register ("advanceFrame", "(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void AdvanceFrame (WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// No string is converted here, so no local reference needs deleting; only the
				// callback is kept alive.
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("advanceFrame.(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		[Register ("getAndroidConfigEnums", "(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void GetAndroidConfigEnums (WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// Same one-argument shape as AdvanceFrame, differing only in the Java method named
				// by the key.
				_members.StaticMethods.InvokeVoidMethod ("getAndroidConfigEnums.(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		[Register ("getSupportedVideoFormats", "(Ljava/lang/String;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void GetSupportedVideoFormats (string ignored, WebViewCallback callback)
		{
			// The string is still converted and sent despite the parameter name, because the Java
			// signature expects a String in the first slot.
			IntPtr native_ignored = JNIEnv.NewString (ignored);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_ignored);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("getSupportedVideoFormats.(Ljava/lang/String;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				// The local string reference is released before the callback is kept alive; both
				// steps run even when the call throws.
				JNIEnv.DeleteLocalRef (native_ignored);
				GC.KeepAlive (callback);
			}
		}

		[Register ("hideCameraFeed", "(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void HideCameraFeed (WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// The call carries only the callback, like AdvanceFrame.
				_members.StaticMethods.InvokeVoidMethod ("hideCameraFeed.(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		[Register ("isARSupported", "(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void IsARSupported (WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// The call carries only the callback; any answer goes back through that callback.
				_members.StaticMethods.InvokeVoidMethod ("isARSupported.(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		[Register ("removeAnchor", "(Ljava/lang/String;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void RemoveAnchor (string identifier, WebViewCallback callback)
		{
			// Identifier becomes a local reference that the finally block deletes.
			IntPtr native_identifier = JNIEnv.NewString (identifier);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_identifier);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("removeAnchor.(Ljava/lang/String;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_identifier);
				GC.KeepAlive (callback);
			}
		}

		[Register ("restartSession", "(Lorg/json/JSONObject;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void RestartSession (global::Org.Json.JSONObject properties, WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// JSONObject is already a Java peer, so its existing handle is passed directly. No
				// reference is created or deleted, but the object is kept alive like the callback.
				__args [0] = new JniArgumentValue ((properties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) properties).Handle);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("restartSession.(Lorg/json/JSONObject;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (properties);
				GC.KeepAlive (callback);
			}
		}

		[Register ("setDepthFar", "(Ljava/lang/Double;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void SetDepthFar (global::Java.Lang.Double far, WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// far is a boxed Java Double, not a managed double, so a null value reaches Java
				// as a null reference.
				__args [0] = new JniArgumentValue ((far == null) ? IntPtr.Zero : ((global::Java.Lang.Object) far).Handle);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setDepthFar.(Ljava/lang/Double;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				// Both peers must stay reachable until the call returns because only their raw
				// handles were passed.
				GC.KeepAlive (far);
				GC.KeepAlive (callback);
			}
		}

		[Register ("setDepthNear", "(Ljava/lang/Double;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void SetDepthNear (global::Java.Lang.Double near, WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Same shape as SetDepthFar: a boxed Double, or null, followed by the callback.
				__args [0] = new JniArgumentValue ((near == null) ? IntPtr.Zero : ((global::Java.Lang.Object) near).Handle);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setDepthNear.(Ljava/lang/Double;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (near);
				GC.KeepAlive (callback);
			}
		}

		[Register ("setViewRenderMode", "(Ljava/lang/Integer;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void SetViewRenderMode (global::Java.Lang.Integer mode, WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The mode travels as a boxed Java Integer peer handle, so it can be null, unlike
				// a primitive int.
				__args [0] = new JniArgumentValue ((mode == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mode).Handle);
				__args [1] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				_members.StaticMethods.InvokeVoidMethod ("setViewRenderMode.(Ljava/lang/Integer;Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (mode);
				GC.KeepAlive (callback);
			}
		}

		[Register ("showCameraFeed", "(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void ShowCameraFeed (WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// The call carries only the callback, like HideCameraFeed.
				_members.StaticMethods.InvokeVoidMethod ("showCameraFeed.(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}

		[Register ("swapBuffers", "(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", "")]
		public unsafe static void SwapBuffers (WebViewCallback callback)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// The call carries only the callback; the finally block keeps it alive past the
				// call even if Java throws.
				_members.StaticMethods.InvokeVoidMethod ("swapBuffers.(Lcom/unity3d/services/core/webview/bridge/WebViewCallback;)V", __args);
			} finally {
				GC.KeepAlive (callback);
			}
		}
	}
}
