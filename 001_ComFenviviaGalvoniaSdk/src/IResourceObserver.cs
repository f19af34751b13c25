/*
 * Exposes a Java observer interface to .NET, so Java code can call a managed implementation
 * through its invoker type.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;
using Java.Interop;
using Java.Lang;


namespace Com.Fenvivia.Galvonia.Sdk
{
	[Register ("com/fenvivia/galvonia/sdk/ResourceObserver", "", "Com.Fenvivia.Galvonia.Sdk.IResourceObserverInvoker")]
	public interface IResourceObserver : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// Its JNI signature ()V means no arguments and no return value.
		/// </summary>
		[Register ("onResourceAvailable", "()V", "GetOnResourceAvailableHandler:Com.Fenvivia.Galvonia.Sdk.IResourceObserverInvoker, BindingOm7SDK")]
		void OnResourceAvailable ();
	}
}
