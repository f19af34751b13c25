/*
 * Exposes the scanner library's Java BarcodeSymbology enum to C#. Every static property reads its
 * Java enum constant through JNI on each access and wraps the returned reference in a managed
 * peer. The instance members Name, SymId and GetAimModifiers call back into that Java object. The
 * static lookups ValueOf, Values and the two-byte lookup call Java static methods on the same
 * class. All members resolve fields and methods through the single _members table keyed by the
 * Java class name, so every JNI string here must match the Java side exactly.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Fenvivia.Galvonia.Sdk.Barcode
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']"
	[global::Android.Runtime.Register ("com/fenvivia/galvonia/sdk/barcode/BarcodeSymbology", DoNotGenerateAcw=true)]
	public sealed class BarcodeSymbology : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='AustralianPost']"
		[global::Android.Runtime.Register ("AustralianPost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology AustralianPost {
			// Each read of this property goes through JNI again, because nothing is cached on the
			// managed side; code that tests many scans against one constant can keep the result in
			// a local.
			get {
				// The id is the Java field name, a dot, then the field's JNI type descriptor; the
				// L...; form says the field holds an object of the BarcodeSymbology class itself.
				const string __id = "AustralianPost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				// Returns a local JNI reference to the constant, found through a field ID that
				// _members looks up by this id and keeps for later reads.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference to the wrapping logic, which releases
				// it once a managed peer exists, so no local reference is left behind per read.
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='AztecCode']"
		[global::Android.Runtime.Register ("AztecCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology AztecCode {
			// Same read-and-wrap path as AustralianPost, here for the AztecCode field; two reads
			// may give different C# objects for the one Java constant, so compare constants by
			// SymId or Name rather than by C# reference.
			get {
				const string __id = "AztecCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='BritishPost']"
		[global::Android.Runtime.Register ("BritishPost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology BritishPost {
			// The string in __id must match the Java field name exactly, spelling and case
			// included; a mismatch only shows up when this getter first runs, as a Java
			// field-lookup error.
			get {
				const string __id = "BritishPost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='CanadianPost']"
		[global::Android.Runtime.Register ("CanadianPost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology CanadianPost {
			// Looking up a static field on a class the JVM has not yet initialized makes it
			// initialize that class, so the first of these getters to run also causes every Java
			// enum constant to be built.
			get {
				const string __id = "CanadianPost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='ChinaPost']"
		[global::Android.Runtime.Register ("ChinaPost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology ChinaPost {
			// Like the other constants this one needs no instance: the getter is static and goes
			// through _members.StaticFields rather than the instance-method table used by Name and
			// SymId.
			get {
				const string __id = "ChinaPost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Codabar']"
		[global::Android.Runtime.Register ("Codabar")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Codabar {
			// The wrapper returned here refers to the same Java object the library uses, so it can
			// be passed straight back to library calls that take a BarcodeSymbology.
			get {
				const string __id = "Codabar.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Codablock']"
		[global::Android.Runtime.Register ("Codablock")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Codablock {
			// Renaming this C# property is harmless, but the Register attribute and __id must keep
			// the Java field name Codablock.
			get {
				const string __id = "Codablock.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code11']"
		[global::Android.Runtime.Register ("Code11")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code11 {
			// The returned peer's Name, SymId and GetAimModifiers each make a further JNI call;
			// none of those values is stored in the wrapper.
			get {
				const string __id = "Code11.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code128']"
		[global::Android.Runtime.Register ("Code128")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code128 {
			// Code128, UccEan128 and Gs1128 are read from three different Java fields, so they are
			// three distinct constants; at runtime only members such as SymId and Name tell them
			// apart.
			get {
				const string __id = "Code128.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code16K']"
		[global::Android.Runtime.Register ("Code16K")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code16K {
			// The id spells the field Code16K with an upper-case K, matching the Register
			// attribute above; the JNI lookup is case-sensitive.
			get {
				const string __id = "Code16K.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code32']"
		[global::Android.Runtime.Register ("Code32")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code32 {
			// Reads the Code32 field; ValueOf("Code32") yields the same constant, since ValueOf
			// matches constants by their Java field name.
			get {
				const string __id = "Code32.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code39']"
		[global::Android.Runtime.Register ("Code39")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code39 {
			// Static field read and peer wrapping follow the AustralianPost getter; only the field
			// name Code39 in the id differs.
			get {
				const string __id = "Code39.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code49']"
		[global::Android.Runtime.Register ("Code49")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code49 {
			// Each call wraps a fresh local reference; the runtime's peer lookup may reuse an
			// existing managed wrapper for the same Java object instead of building a new one.
			get {
				const string __id = "Code49.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Code93']"
		[global::Android.Runtime.Register ("Code93")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Code93 {
			// Any Java error raised during the field read surfaces as an exception from this
			// getter, not as a null result.
			get {
				const string __id = "Code93.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='CouponCode']"
		[global::Android.Runtime.Register ("CouponCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology CouponCode {
			// The first read of any constant pays for the field-ID lookup in _members; later reads
			// of CouponCode cost only the field read and the wrapping.
			get {
				const string __id = "CouponCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='DataMatrix']"
		[global::Android.Runtime.Register ("DataMatrix")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology DataMatrix {
			// The managed and Java names coincide for DataMatrix, so ValueOf("DataMatrix") and
			// this property yield the same constant.
			get {
				const string __id = "DataMatrix.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Ean13']"
		[global::Android.Runtime.Register ("Ean13")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Ean13 {
			// Ean13 keeps the Java spelling with a lower-case tail; the lookup string is Ean13
			// exactly, not EAN13.
			get {
				const string __id = "Ean13.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Ean8']"
		[global::Android.Runtime.Register ("Ean8")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Ean8 {
			// Nothing in this class orders the constants; use Values for the Java declaration
			// order rather than relying on the order of these properties.
			get {
				const string __id = "Ean8.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='EanUccComposite']"
		[global::Android.Runtime.Register ("EanUccComposite")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology EanUccComposite {
			// The id carries only the field name and descriptor and no arguments, because a static
			// field read needs nothing else.
			get {
				const string __id = "EanUccComposite.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='GS1_128']"
		[global::Android.Runtime.Register ("GS1_128")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Gs1128 {
			// The C# name Gs1128 differs from the Java field GS1_128, which is the name the id,
			// the Register attribute and ValueOf must use; ValueOf("Gs1128") would find no
			// constant.
			get {
				const string __id = "GS1_128.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='ISBT']"
		[global::Android.Runtime.Register ("ISBT")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Isbt {
			// C# Isbt maps to the Java field ISBT; only the upper-case Java spelling works in __id
			// and in ValueOf.
			get {
				const string __id = "ISBT.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Interleaved2of5']"
		[global::Android.Runtime.Register ("Interleaved2of5")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Interleaved2of5 {
			// Interleaved2of5 keeps the same name on both sides, digits and lower-case "of"
			// included.
			get {
				const string __id = "Interleaved2of5.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='JapanesePost']"
		[global::Android.Runtime.Register ("JapanesePost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology JapanesePost {
			// The descriptor after the dot is identical for every constant, because each field has
			// the enum's own type.
			get {
				const string __id = "JapanesePost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='KIXPost']"
		[global::Android.Runtime.Register ("KIXPost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology KIXPost {
			// KIXPost keeps its Java capitalisation in C#, and the id is built from that exact
			// spelling.
			get {
				const string __id = "KIXPost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='KoreaPost']"
		[global::Android.Runtime.Register ("KoreaPost")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology KoreaPost {
			// Reads the KoreaPost constant through the shared static-field path.
			get {
				const string __id = "KoreaPost.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='LabelCode4']"
		[global::Android.Runtime.Register ("LabelCode4")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology LabelCode4 {
			// LabelCode4 and LabelCode5 read two Java fields whose names differ only in the last
			// digit, so a slip in that digit would silently return the other constant.
			get {
				const string __id = "LabelCode4.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='LabelCode5']"
		[global::Android.Runtime.Register ("LabelCode5")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology LabelCode5 {
			// Reads LabelCode5; the note on LabelCode4 about the near-identical ids applies here
			// too.
			get {
				const string __id = "LabelCode5.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='MSI']"
		[global::Android.Runtime.Register ("MSI")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Msi {
			// C# Msi reads the Java field MSI; the upper-case form is required in the id and in
			// ValueOf.
			get {
				const string __id = "MSI.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Matrix2of5']"
		[global::Android.Runtime.Register ("Matrix2of5")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Matrix2of5 {
			// Matrix2of5 uses the same spelling on both sides; its id differs from the
			// Interleaved2of5 and Straight2of5 ids only in the prefix.
			get {
				const string __id = "Matrix2of5.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='MaxiCode']"
		[global::Android.Runtime.Register ("MaxiCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology MaxiCode {
			// The returned wrapper keeps its Java object referenced until the wrapper is disposed
			// or collected.
			get {
				const string __id = "MaxiCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='MicroPDF417']"
		[global::Android.Runtime.Register ("MicroPDF417")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology MicroPDF417 {
			// MicroPDF417 keeps the Java capitalisation, unlike Pdf417 below, whose Java field is
			// PDF417.
			get {
				const string __id = "MicroPDF417.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='OCR_A']"
		[global::Android.Runtime.Register ("OCR_A")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology OcrA {
			// C# OcrA reads the Java field OCR_A; the underscore is part of the Java name and must
			// stay in the id.
			get {
				const string __id = "OCR_A.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='OCR_B']"
		[global::Android.Runtime.Register ("OCR_B")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology OcrB {
			// OcrB mirrors OcrA: the Java field is OCR_B.
			get {
				const string __id = "OCR_B.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='OCR_USMoneyFont']"
		[global::Android.Runtime.Register ("OCR_USMoneyFont")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology OCRUSMoneyFont {
			// The C# name OCRUSMoneyFont drops the underscore of the Java field OCR_USMoneyFont,
			// which is the spelling ValueOf needs.
			get {
				const string __id = "OCR_USMoneyFont.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='PDF417']"
		[global::Android.Runtime.Register ("PDF417")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Pdf417 {
			// C# Pdf417 reads the Java field PDF417; ValueOf("PDF417") returns this constant,
			// while ValueOf("Pdf417") finds none.
			get {
				const string __id = "PDF417.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='PlanetCode']"
		[global::Android.Runtime.Register ("PlanetCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology PlanetCode {
			// Reads PlanetCode through the shared static-field path.
			get {
				const string __id = "PlanetCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='PlesseyCode']"
		[global::Android.Runtime.Register ("PlesseyCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology PlesseyCode {
			// The same Java constant comes back on every read of PlesseyCode; only the managed
			// wrapper may differ.
			get {
				const string __id = "PlesseyCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='PosiCode']"
		[global::Android.Runtime.Register ("PosiCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology PosiCode {
			// Reads the PosiCode constant the same way as the others.
			get {
				const string __id = "PosiCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Postnet']"
		[global::Android.Runtime.Register ("Postnet")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Postnet {
			// Postnet has one capital on both sides, and the JNI lookup would not match POSTNET.
			get {
				const string __id = "Postnet.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='QRCode']"
		[global::Android.Runtime.Register ("QRCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology QRCode {
			// QRCode keeps the Java spelling, so the C# name and the ValueOf argument coincide.
			get {
				const string __id = "QRCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='RSS']"
		[global::Android.Runtime.Register ("RSS")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Rss {
			// C# Rss reads the Java field RSS.
			get {
				const string __id = "RSS.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Straight2of5_IATA']"
		[global::Android.Runtime.Register ("Straight2of5_IATA")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Straight2of5IATA {
			// Straight2of5IATA drops the underscore of the Java field Straight2of5_IATA; keep the
			// underscore in __id and in ValueOf.
			get {
				const string __id = "Straight2of5_IATA.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Straight2of5_Industrial']"
		[global::Android.Runtime.Register ("Straight2of5_Industrial")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Straight2of5Industrial {
			// Likewise, Straight2of5Industrial maps to the Java field Straight2of5_Industrial.
			get {
				const string __id = "Straight2of5_Industrial.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='TLC39']"
		[global::Android.Runtime.Register ("TLC39")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Tlc39 {
			// C# Tlc39 reads the Java field TLC39; Code39 above is a different field and constant.
			get {
				const string __id = "TLC39.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='Telepen']"
		[global::Android.Runtime.Register ("Telepen")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology Telepen {
			// Reads Telepen, which has the same spelling on both sides.
			get {
				const string __id = "Telepen.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='TriopticCode']"
		[global::Android.Runtime.Register ("TriopticCode")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology TriopticCode {
			// Reads TriopticCode through the shared path.
			get {
				const string __id = "TriopticCode.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='UCC_EAN128']"
		[global::Android.Runtime.Register ("UCC_EAN128")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology UccEan128 {
			// C# UccEan128 reads Java UCC_EAN128, a field separate from GS1_128 and Code128 even
			// though all three are read the same way.
			get {
				const string __id = "UCC_EAN128.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='UPC_A']"
		[global::Android.Runtime.Register ("UPC_A")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology UpcA {
			// C# UpcA reads the Java field UPC_A, and the underscore form is the one ValueOf
			// expects.
			get {
				const string __id = "UPC_A.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='UPC_E0']"
		[global::Android.Runtime.Register ("UPC_E0")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology UpcE0 {
			// UpcE0 and UpcE1 differ only in the final digit of UPC_E0 and UPC_E1, so check that
			// digit when editing either id.
			get {
				const string __id = "UPC_E0.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/field[@name='UPC_E1']"
		[global::Android.Runtime.Register ("UPC_E1")]
		public static global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology UpcE1 {
			// Reads UPC_E1; the one-digit difference from UpcE0 applies here.
			get {
				const string __id = "UPC_E1.Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the inherited class_ref with this enum's Java class handle, read from the class
		/// reference held by _members; callers should not delete it, since _members uses it for all
		/// later lookups.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Reports this class's member table to the runtime, which uses it to tie this wrapper to
		/// the BarcodeSymbology Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// binding stands for; the runtime compares them with an object's actual type when choosing
		/// how to call Java methods.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed half of the threshold pair is the type registered with _members,
		/// BarcodeSymbology.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime calls this when it wraps a Java reference, as in the getters' GetObject
		/// calls; it is internal because constants come only from Java, never from new.
		/// </summary>
		internal BarcodeSymbology (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Shared JNI lookup table for the Java class named here; every getter and method and
		/// class_ref go through it, and it keeps field and method IDs by their id strings after
		/// first use.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/fenvivia/galvonia/sdk/barcode/BarcodeSymbology", typeof (BarcodeSymbology));
		// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/method[@name='getName' and count(parameter)=0]"
		public unsafe string Name {
			[Register ("getName", "()Ljava/lang/String;", "")]
			get {
				// Calls the Java getName() on this constant on every read, so the value comes from
				// the Java side, not from the C# property names in this file.
				const string __id = "getName.()Ljava/lang/String;";
				// InvokeAbstractObjectMethod calls getName virtually on the Java object and
				// returns a local reference to the Java string.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString turns the Java string into a .NET string and, with TransferLocalRef,
				// releases the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/method[@name='getSymId' and count(parameter)=0]"
		public unsafe int SymId {
			[Register ("getSymId", "()I", "")]
			get {
				const string __id = "getSymId.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/method[@name='findSymbologyForHoneywellID' and count(parameter)=2 and parameter[1][@type='byte'] and parameter[2][@type='byte']]"
		[Register ("findSymbologyForHoneywellID", "(BB)Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;", "")]
		public static unsafe global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology? FindSymbologyForHoneywellID (sbyte p0, sbyte p1)
		{
			// Maps two byte codes to a constant; Java byte is signed, so the parameters are sbyte
			// in the range -128 to 127, and a code of 200 held in a C# byte must be cast and
			// arrives as -56.
			const string __id = "findSymbologyForHoneywellID.(BB)Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
			// The two arguments sit in a stack buffer, so the call allocates nothing on the
			// managed heap for them.
			var __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			// The return type is nullable: if the Java method returns null, GetObject on the zero
			// handle yields null, so callers must check.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/method[@name='getAimModifiers' and count(parameter)=0]"
		[Register ("getAimModifiers", "()[C", "")]
		public unsafe char[] GetAimModifiers ()
		{
			// Calls getAimModifiers() on this constant; the descriptor ()[C declares a Java char
			// array result.
			const string __id = "getAimModifiers.()[C";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// JNIEnv.GetArray turns the Java char array into a .NET char[], and TransferLocalRef
			// releases the local reference afterwards.
			return (char[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (char));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;", "")]
		public static unsafe global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology? ValueOf (string? p0)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
			// NewString makes a local Java string from p0; the finally block deletes it whether
			// the call returns or throws, so repeated lookups leave no local references behind.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Java's valueOf matches the declared constant name, so ValueOf("UPC_A") returns
				// UpcA while ValueOf("UpcA") throws for an unknown name; a null p0 reaches Java as
				// null, which valueOf also rejects with an exception.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.fenvivia.galvonia.sdk.barcode']/class[@name='BarcodeSymbology']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;", "")]
		public static unsafe global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology[] Values ()
		{
			const string __id = "values.()[Lcom/fenvivia/galvonia/sdk/barcode/BarcodeSymbology;";
			// Calls Java's values(), which returns a new array on each call holding every constant
			// in Java declaration order, so index i equals that constant's Java ordinal.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// GetArray wraps each element as a BarcodeSymbology peer; the array reflects the Java
			// enum, so a constant that exists in Java but has no property above still appears
			// here.
			return (global::Com.Fenvivia.Galvonia.Sdk.Barcode.BarcodeSymbology[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (BarcodeSymbology));
		}

	}
}
