/*
 * Adapts the platform-neutral web view element to Android by keeping the Android context and
 * creating an Android_WebViewBase as its layout object. The two constructors differ only in where
 * geometry and the page come from: explicit arguments, or an XML node whose page attribute falls
 * back to WebPageDefaultValue.
 */
using System.Xml;
using Android.Webkit;
using OsIndependentGuiLib;

namespace OrderClient_New
{
	public class Android_WebView : OsIndependentWebView
	{

		Android.Content.Context mContext;


		public Android_WebView(Android.Content.Context cont,
							I_OsIndependentGuiContainer parent,
							string name,
							string categorystate,
							string currentstate,
							float xpos,
							float ypos,
							float width,
							float height,
							string templatename,
							string webpage)
		: base(name,
					 categorystate,
					 currentstate, 
					 xpos,
					 ypos, 
					 width,
					 height,
					 templatename) 
		{
			// GenerateLayoutInstance reads mContext, so it is assigned before InitConstructor
			// runs.
			mContext = cont;
			InitConstructor(parent,
									webpage);
		}


		public Android_WebView(Android.Content.Context cont,
							I_OsIndependentGuiContainer parent,
							XmlDocument Doc,
							XmlNode Node)
		:base (Doc,Node)
		{
			mContext = cont;
			InitConstructor(parent, 
									TCoreLib.TXmlNode.GetAttribute(Doc, Node, OsIndependentWebView.WebPageString, 
									OsIndependentWebView.WebPageDefaultValue));
		}

		public override bool Visible
		{ 
			set
			{ 
				Layout.SetVisible(value);
			}
			get
			{
				return Layout.GetVisible();
			}
		}

		protected override void GenerateLayoutInstance()
		{
			// The new view is attached to the parent's native view, so the parent must be an
			// Android_GroupBoxBase or the cast throws.
			m_Layout = new Android_WebViewBase(mContext, this, XPixels, YPixels, PixelWidth, PixelHeight);
			((Android_GroupBoxBase)(object)Parent).AddView((Android_WebViewBase)(object)m_Layout);
		}
	}
}
