// Stand-in for the Android platform (host): the JNI half of Java.Lang.Object (its handle, peer members and
// GetObject), Java.Lang.Enum, Android.Runtime.IJavaObject and JavaCast. Every Java.Lang.Object has a handle
// in the JNIEnv table bound to it, so GetObject on that handle gives the object back.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Android.Runtime
{
	public interface IJavaObject
	{
		IntPtr Handle { get; }
	}

	public static class Extensions
	{
		// The same Java object seen as TResult: the instance itself when it is one, else a peer of TResult.
		public static TResult JavaCast<TResult> (this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null || instance is TResult)
				return instance as TResult;
			return Java.Lang.Object.GetObject<TResult> (instance.Handle, JniHandleOwnership.DoNotTransfer);
		}
	}
}

namespace Java.Lang
{
	public partial class Object : IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		IntPtr jniHandle;

		// Taking over a local reference keeps it; otherwise the object gets a reference of its own.
		protected Object (IntPtr javaReference, JniHandleOwnership transfer)
		{
			jniHandle = transfer == JniHandleOwnership.TransferLocalRef ? javaReference : JNIEnv.NewGlobalRef (javaReference);
			JNIEnv.Bind (jniHandle, this);
		}

		// An object made in managed code gets its Java object, of its peer members' class, on first use of the handle.
		public IntPtr Handle {
			get {
				if (jniHandle == IntPtr.Zero)
					jniHandle = JNIEnv.NewObject (JniPeerMembers.JniPeerTypeName, null, this);
				return jniHandle;
			}
		}

		public JniObjectReference PeerReference {
			get { return new JniObjectReference (Handle); }
		}

		public virtual JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected virtual IntPtr ThresholdClass {
			get { return JniPeerMembers.JniPeerType.PeerReference.Handle; }
		}

		protected virtual Type ThresholdType {
			get { return JniPeerMembers.ManagedPeerType; }
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return (T) GetObject (handle, transfer, typeof (T));
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return GetObject<T> (handle, transfer);
		}

		// The peer bound to the handle's Java object when it is of the type; else a new peer of the type (for an
		// interface, of the invoker class its Register attribute names) made with the (IntPtr, JniHandleOwnership) constructor.
		internal static object GetObject (IntPtr handle, JniHandleOwnership transfer, Type type)
		{
			if (handle == IntPtr.Zero)
				return null;
			var peer = JNIEnv.Lookup (handle)?.Peer;
			if (type.IsInstanceOfType (peer)) {
				if (transfer == JniHandleOwnership.TransferLocalRef && peer.jniHandle != handle)
					JNIEnv.DeleteLocalRef (handle);
				return peer;
			}
			if (type.IsInterface) {
				var registers = type.GetCustomAttributes (typeof (RegisterAttribute), false);
				var connector = registers.Length == 0 ? null : ((RegisterAttribute) registers [0]).Connector;
				var invoker = string.IsNullOrEmpty (connector) ? null : type.Assembly.GetType (connector);
				type = invoker ?? throw new InvalidCastException (string.Format ("No invoker for '{0}'.", type.FullName));
			}
			return Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object [] { handle, transfer }, null);
		}
	}

	[Register ("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object
	{
		protected Enum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
