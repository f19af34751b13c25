// Stand-in for the Android platform (host): the Java side of the JNI layer. Java classes that stand-ins
// provide (such as the device SDK's) register their members here by JNI class name and member id, written
// as the bindings write them: "getName.()Ljava/lang/String;", a static field "AustralianPost.L...;", a
// constructor "<init>.()V". An object result is a handle; calls to members nobody registered return the
// default: a null handle, false or 0. The Java side calls Java objects' methods, managed ones among them, with Call.
using System;
using System.Collections.Generic;
using System.Reflection;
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
			JavaMember member = Find (jniTypeName, declaringTypeName, id);
			return member == null ? default (JniArgumentValue) : member (self, args);
		}

		static JavaMember Find (string jniTypeName, string declaringTypeName, string id)
		{
			JavaMember member;
			lock (members)
				if (!members.TryGetValue (jniTypeName + " " + id, out member))
					members.TryGetValue (declaringTypeName + " " + id, out member);
			return member;
		}

		// The Java side calls a method of a Java object: the member registered for its class, or, for an object of a
		// managed class (a listener or callback made in managed code), the native method that its type, a base or an
		// interface registers for the id: the connector "handler[:invoker type, assembly]" names the static method
		// giving the n_ delegate (the invoker type is looked up in the assembly that declares the method), which
		// gets no JNI environment, the object and the arguments.
		public static unsafe JniArgumentValue Call (IntPtr self, string id, params JniArgumentValue [] args)
		{
			JNIEnv.JavaObject target = JNIEnv.Lookup (self);
			JavaMember member = Find (target?.ClassName, null, id);
			if (member != null)
				fixed (JniArgumentValue* values = args)
					return member (self, values);
			Delegate native = target?.Peer == null ? null : NativeMethod (target.Peer.GetType (), id);
			if (native == null)
				return default (JniArgumentValue);
			ParameterInfo [] parameters = native.Method.GetParameters ();
			var arguments = new object [parameters.Length];
			arguments [0] = IntPtr.Zero;
			arguments [1] = self;
			for (int i = 2; i < parameters.Length; i++) {
				Type type = parameters [i].ParameterType;
				JniArgumentValue value = args [i - 2];
				arguments [i] = type == typeof (int) ? value.i : type == typeof (bool) ? value.z : type == typeof (sbyte) ? value.b : (object) value.l;
			}
			object result = native.DynamicInvoke (arguments);
			return result is IntPtr l ? new JniArgumentValue (l) : result is int i32 ? new JniArgumentValue (i32) : result is bool z ? new JniArgumentValue (z) : default (JniArgumentValue);
		}

		static Delegate NativeMethod (Type type, string id)
		{
			var types = new List<Type> (type.GetInterfaces ());
			for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
				types.Add (declaring);
			foreach (Type declaring in types)
				foreach (MethodInfo method in declaring.GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					foreach (RegisterAttribute register in method.GetCustomAttributes (typeof (RegisterAttribute), false)) {
						if (register.Name + "." + register.Signature != id || string.IsNullOrEmpty (register.Connector))
							continue;
						string [] connector = register.Connector.Split (':');
						Type handlerType = connector.Length == 1 ? declaring : declaring.Assembly.GetType (connector [1].Split (',') [0].Trim ());
						MethodInfo handler = handlerType?.GetMethod (connector [0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
						if (handler != null)
							return (Delegate) handler.Invoke (null, null);
					}
			return null;
		}
	}
}
