// Stand-in for the Android platform (host): the JNI layer (Android.Runtime.JNIEnv and its value types).
// There is no Java VM: a handle table stands in for its references. Every handle names one Java object
// (its JNI class name, a value such as a string or an array, and the managed peer bound to it); several
// handles may name the same object, as JNI local and global references do. Calls into Java go to the
// members the Java side registered with JavaSide.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Java.Interop;

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer,
		TransferLocalRef,
	}

	// One 8-byte slot, laid out as JniArgumentValue, so a JValue* is read as a JniArgumentValue*.
	[StructLayout (LayoutKind.Explicit, Size = 8)]
	public struct JValue
	{
		[FieldOffset (0)] readonly IntPtr l;

		public JValue (IJavaObject value)
		{
			l = value == null ? IntPtr.Zero : value.Handle;
		}
	}

	public static class JNINativeWrapper
	{
		// The Java side calls the managed entry points directly, so the delegate needs no wrapping.
		public static Delegate CreateDelegate (Delegate dlg)
		{
			return dlg;
		}
	}

	public static class JNIEnv
	{
		internal sealed class JavaObject
		{
			public string ClassName;
			public object Value;
			public Java.Lang.Object Peer;
		}

		static readonly Dictionary<IntPtr, JavaObject> references = new Dictionary<IntPtr, JavaObject> ();
		static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr> ();
		static long lastHandle;

		static IntPtr NewReference (JavaObject target)
		{
			if (target == null)
				return IntPtr.Zero;
			lock (references) {
				var handle = new IntPtr (++lastHandle);
				references [handle] = target;
				return handle;
			}
		}

		internal static JavaObject Lookup (IntPtr handle)
		{
			lock (references)
				return references.TryGetValue (handle, out var target) ? target : null;
		}

		internal static IntPtr NewObject (string className, object value, Java.Lang.Object peer = null)
		{
			return NewReference (new JavaObject { ClassName = className, Value = value, Peer = peer });
		}

		internal static void Bind (IntPtr handle, Java.Lang.Object peer)
		{
			var target = Lookup (handle);
			if (target != null && target.Peer == null)
				target.Peer = peer;
		}

		internal static IntPtr NewLocalRef (IntPtr handle)
		{
			return NewReference (Lookup (handle));
		}

		public static IntPtr NewGlobalRef (IntPtr handle)
		{
			return NewReference (Lookup (handle));
		}

		public static void DeleteGlobalRef (IntPtr handle)
		{
			lock (references)
				references.Remove (handle);
		}

		public static void DeleteLocalRef (IntPtr handle)
		{
			lock (references)
				references.Remove (handle);
		}

		// One handle per class, kept for the whole run (the class reference of JniType.PeerReference).
		public static IntPtr FindClass (string className)
		{
			lock (classes) {
				if (!classes.TryGetValue (className, out var handle))
					classes [className] = handle = NewObject ("java/lang/Class", className);
				return handle;
			}
		}

		public static IntPtr GetObjectClass (IntPtr handle)
		{
			var target = Lookup (handle);
			return target == null ? IntPtr.Zero : NewLocalRef (FindClass (target.ClassName));
		}

		public static string GetClassNameFromInstance (IntPtr handle)
		{
			return Lookup (handle)?.ClassName.Replace ('/', '.');
		}

		// An object is an instance of its own class and of java/lang/Object; one with a managed peer also of every
		// Java type the peer's class, base classes and interfaces are registered for.
		public static bool IsInstanceOf (IntPtr handle, IntPtr klass)
		{
			var target = Lookup (handle);
			var className = Lookup (klass)?.Value as string;
			if (target == null || className == null)
				return false;
			if (className == "java/lang/Object" || className == target.ClassName)
				return true;
			if (target.Peer == null)
				return false;
			var types = new List<Type> (target.Peer.GetType ().GetInterfaces ());
			for (var type = target.Peer.GetType (); type != null; type = type.BaseType)
				types.Add (type);
			foreach (var type in types)
				foreach (RegisterAttribute register in type.GetCustomAttributes (typeof (RegisterAttribute), false))
					if (register.Name == className)
						return true;
			return false;
		}

		// A method ID names the class it was looked up on and the member id "name.signature".
		public static IntPtr GetMethodID (IntPtr klass, string name, string signature)
		{
			return NewObject (Lookup (klass)?.Value as string, name + "." + signature);
		}

		public static unsafe void CallVoidMethod (IntPtr handle, IntPtr methodID)
		{
			CallVoidMethod (handle, methodID, null);
		}

		public static unsafe void CallVoidMethod (IntPtr handle, IntPtr methodID, JValue* args)
		{
			var method = Lookup (methodID);
			if (method != null)
				JavaSide.Invoke (method.ClassName, null, (string) method.Value, handle, (JniArgumentValue*) args);
		}

		public static IntPtr StartCreateInstance (string jniClassName, string signature, JValue[] args)
		{
			return NewObject (jniClassName, null);
		}

		// Runs the Java constructor "<init>.signature" of the object's class, when the Java side has one.
		public static unsafe void FinishCreateInstance (IntPtr handle, string signature, JValue[] args)
		{
			fixed (JValue* values = args)
				JavaSide.Invoke (Lookup (handle)?.ClassName, null, "<init>." + signature, handle, (JniArgumentValue*) values);
		}

		public static string GetString (IntPtr handle, JniHandleOwnership transfer)
		{
			var text = Lookup (handle)?.Value as string;
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (handle);
			return text;
		}

		public static IntPtr NewString (string text)
		{
			return text == null ? IntPtr.Zero : NewObject ("java/lang/String", text);
		}

		// A Java array's value is a .NET array; an array of Java objects holds their handles, and the
		// managed array gets their peers.
		public static Array GetArray (IntPtr handle, JniHandleOwnership transfer, Type elementType)
		{
			var array = Lookup (handle)?.Value as Array;
			Array result = null;
			if (array != null) {
				result = Array.CreateInstance (elementType, array.Length);
				if (typeof (IJavaObject).IsAssignableFrom (elementType)) {
					for (int i = 0; i < array.Length; i++)
						result.SetValue (Java.Lang.Object.GetObject ((IntPtr) array.GetValue (i), JniHandleOwnership.DoNotTransfer, elementType), i);
				} else
					Array.Copy (array, result, array.Length);
			}
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (handle);
			return result;
		}
	}
}
