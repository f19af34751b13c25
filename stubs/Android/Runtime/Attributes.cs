// Stand-in for the Android platform (host): the binding attributes of Android.Runtime.
using System;

namespace Android.Runtime
{
	// Names the Java type or member (with its JNI signature and connector) a binding stands for; an interface's
	// connector names its invoker class. Both halves of a partial interface may carry it, hence AllowMultiple.
	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Constructor, AllowMultiple = true)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public RegisterAttribute (string name, string signature, string connector) : this (name)
		{
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }
		public string Signature { get; }
		public string Connector { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	// Marks a parameter or result whose Java int constants are bound as a .NET enum.
	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}
}
