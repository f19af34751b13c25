/*
 * Native Android WebView behind Android_WebView, holding its own integer position and size and a
 * page address. SetFrame stores the frame and repaints, which updates layout size and then
 * position. The WebPage setter expands GUI variables and loads the result on the UI thread.
 */
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using OsIndependentGuiLib;
using Android.Webkit;

namespace OrderClient_New
{
	public class Android_WebViewBase : Android.Webkit.WebView, I_WebViewBase
	{

		FrameLayout.LayoutParams LayParam;
		int XPos;
		int YPos;
		int Breite;
		int Hoehe;

		/// <summary>
		/// Unexpanded page string; the WebPage getter returns this, not the address actually
		/// loaded.
		/// </summary>
		string OriginalWebPage = "";

		public Android_WebViewBase(Android.Content.Context context, Android_WebView parent, float xpos, float ypos, float width, float height)
		: base(context)
		{
			SetFrame(xpos, ypos, width, height);
			ConnectHandler();
		}

		public string WebPage
		{
			get { return OriginalWebPage; }
			set
			{
				//Webseite im Gui-Platzhalter einsetzen
				OriginalWebPage = value;
				// Variables are expanded at assignment time, so later changes to GUI variables
				// take effect only when WebPage is set again.
				string ReplacedValue = OsIndependentMainEngine.GlobEngine.GuiVariables.ReplaceGuiVarsInString(OriginalWebPage);
				OsIndependentMainEngine.GlobEngine.InvokeUI(() =>
					{
						LoadUrl(ReplacedValue);
					});
			}
		}

		public void ConnectHandler()
		{
			Settings.JavaScriptEnabled = true;
			Settings.DomStorageEnabled = true;
			Settings.LoadWithOverviewMode = true;
			Settings.UseWideViewPort = true;
			Settings.BuiltInZoomControls = true;
			Settings.DisplayZoomControls = false;
			Settings.SetSupportZoom(true);
			Settings.DefaultTextEncodingName = "utf-8";
		}


		public void DisconnectHandler()
		{

		}


		public void ReloadPage()
		{
			Reload();
		}


		private void UpdateFrame()
		{
			// Layout parameters are rebuilt only when none exist or the width or height differs.
			// Repeated repaints with the same size keep the current object and skip the padding
			// reset.
			if (( LayoutParameters == null) || (LayoutParameters.Width != Breite) || (LayoutParameters.Height != Hoehe))
			{
				LayParam = new FrameLayout.LayoutParams(Breite, Hoehe);
				LayParam.Gravity = GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
				LayoutParameters = LayParam;

				SetPaddingRelative(0, 0, 0, 0);
			}

		}

		private void UpdatePosition()
		{
			SetX(XPos);
			SetY(YPos);
		}

		public void DoRepaint()
		{
			UpdateFrame();
			UpdatePosition();
		}


		public void SetFrame(float xpos, float ypos, float width, float height)
		{
			// Floats are converted to whole pixels before storing, and the repaint applies them
			// immediately.
			XPos = TCoreLib.TConvertClass.FloatToInt(xpos);
			YPos = TCoreLib.TConvertClass.FloatToInt(ypos);
			Breite = TCoreLib.TConvertClass.FloatToInt(width);
			Hoehe = TCoreLib.TConvertClass.FloatToInt(height);
			this.DoRepaint();
		}

		public bool GetVisible()
		{
			if (Visibility == ViewStates.Visible)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		public void SetVisible(bool value)
		{	
			if (value)
			{
				this.Visibility = ViewStates.Visible;
			}
			else
			{
				// Invisible hides the view but keeps its space in the layout. GetVisible reports
				// false for both Invisible and Gone.
				this.Visibility = ViewStates.Invisible;
			}
		}
	}
}
