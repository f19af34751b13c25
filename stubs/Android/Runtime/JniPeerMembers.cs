// Stand-in for the Android platform (host): Java.Interop's peer members, the table through which the
// bindings reach the members of their Java class (static fields, static and instance methods), and its
// value types. Calls go to the Java side (JavaSide) by the Java class name and the member id.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop
{
	public interface IJavaPeerable
	{
		JniObjectReference PeerReference { get; }
	}

	public struct JniObjectReference
	{
		public JniObjectReference (IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; }
	}

	// One argument or result of a Java call, laid out as JNI's jvalue.
	[StructLayout (LayoutKind.Explicit, Size = 8)]
	public struct JniArgumentValue
	{
		[FieldOffset (0)] public readonly bool z;
		[FieldOffset (0)] public readonly sbyte b;
		[FieldOffset (0)] public readonly int i;
		[FieldOffset (0)] public readonly IntPtr l;

		public JniArgumentValue (bool value) : this () { z = value; }
		public JniArgumentValue (sbyte value) : this () { b = value; }
		public JniArgumentValue (int value) : this () { i = value; }
		public JniArgumentValue (IntPtr value) : this () { l = value; }
	}

	public sealed class JniType
	{
		readonly string name;

		internal JniType (string name)
		{
			this.name = name;
		}

		public JniObjectReference PeerReference {
			get { return new JniObjectReference (JNIEnv.FindClass (name)); }
		}
	}

	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType (jniPeerTypeName);
			StaticFields = new JniStaticFields (this);
			StaticMethods = new JniStaticMethods (this);
			InstanceMethods = new JniInstanceMethods (this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniStaticFields StaticFields { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniInstanceMethods InstanceMethods { get; }

		// An object result comes back as a new local reference, as from JNI, which the caller may take over.
		static JniObjectReference NewLocalRef (JniArgumentValue result)
		{
			return new JniObjectReference (JNIEnv.NewLocalRef (result.l));
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers members;

			internal JniStaticFields (JniPeerMembers members)
			{
				this.members = members;
			}

			public unsafe JniObjectReference GetObjectValue (string encodedMember)
			{
				return NewLocalRef (JavaSide.Invoke (members.JniPeerTypeName, null, encodedMember, IntPtr.Zero, null));
			}
		}

		public sealed class JniStaticMethods
		{
			readonly JniPeerMembers members;

			internal JniStaticMethods (JniPeerMembers members)
			{
				this.members = members;
			}

			unsafe JniArgumentValue Invoke (string encodedMember, JniArgumentValue* parameters)
			{
				return JavaSide.Invoke (members.JniPeerTypeName, null, encodedMember, IntPtr.Zero, parameters);
			}

			public unsafe JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters)
			{
				return NewLocalRef (Invoke (encodedMember, parameters));
			}

			public unsafe int InvokeInt32Method (string encodedMember, JniArgumentValue* parameters)
			{
				return Invoke (encodedMember, parameters).i;
			}
		}

		public sealed class JniInstanceMethods
		{
			readonly JniPeerMembers members;

			internal JniInstanceMethods (JniPeerMembers members)
			{
				this.members = members;
			}

			// Virtual and abstract calls alike go to the Java class of the instance, then to the declaring class.
			unsafe JniArgumentValue Invoke (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				IntPtr handle = self.PeerReference.Handle;
				return JavaSide.Invoke (JNIEnv.Lookup (handle)?.ClassName, members.JniPeerTypeName, encodedMember, handle, parameters);
			}

			public unsafe JniObjectReference InvokeVirtualObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				return NewLocalRef (Invoke (encodedMember, self, parameters));
			}

			public unsafe bool InvokeVirtualBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				return Invoke (encodedMember, self, parameters).z;
			}

			public unsafe void InvokeVirtualVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				Invoke (encodedMember, self, parameters);
			}

			public unsafe JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				return NewLocalRef (Invoke (encodedMember, self, parameters));
			}

			public unsafe int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
			{
				return Invoke (encodedMember, self, parameters).i;
			}
		}
	}
}

namespace Android.Runtime
{
	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType)
		{
		}
	}
}
