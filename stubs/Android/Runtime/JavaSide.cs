// Stand-in for the Android platform (host): the Java side of the JNI layer. Java classes that stand-ins
// provide (such as the device SDK's) register their members here by JNI class name and member id, written
// as the bindings write them: "getName.()Ljava/lang/String;", a static field "AustralianPost.L...;", a
// constructor "<init>.()V". An object result is a handle; calls to members nobody registered return the
// default: a null handle, false or 0.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
	public unsafe delegate JniArgumentValue JavaMember (IntPtr self, JniArgumentValue* args);

	public static class JavaSide
	{
		static readonly Dictionary<string, JavaMember> members = new Dictionary<string, JavaMember> ();

		public static void Register (string jniTypeName, string id, JavaMember member)
		{
			lock (members)
				members [jniTypeName + " " + id] = member;
		}

		// A new Java object of the Java side; its value is a string, an array (of handles for Java objects) or any state.
		public static IntPtr NewObject (string jniTypeName, object value)
		{
			return JNIEnv.NewObject (jniTypeName, value);
		}

		public static object GetValue (IntPtr handle)
		{
			return JNIEnv.Lookup (handle)?.Value;
		}

		// Looks in the Java class first and then in the declaring one (if given), as a virtual call does.
		internal static unsafe JniArgumentValue Invoke (string jniTypeName, string declaringTypeName, string id, IntPtr self, JniArgumentValue* args)
		{
			JavaMember member;
			lock (members)
				if (!members.TryGetValue (jniTypeName + " " + id, out member))
					members.TryGetValue (declaringTypeName + " " + id, out member);
			return member == null ? default (JniArgumentValue) : member (self, args);
		}
	}
}
