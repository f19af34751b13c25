/*
 * Provides the signature-pad drawing surface for the platform-neutral draw area. Android_DrawArea
 * creates an Android_DrawAreaBase at the pixel position and size worked out by its base class, and
 * adds it to the parent container on the UI thread. The view hides the pad's own caption, prompt,
 * line and clear label and draws black strokes on white. It exports the drawing as a 250 by 250
 * PNG.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using OsIndependentGuiLib;
using TCoreLib;
using Xamarin.Controls;

namespace OrderClient_New
{
  public class Android_DrawArea : OsIndependentDrawArea
  {
    public Android_DrawArea(I_OsIndependentGuiContainer parent, XmlDocument Doc, XmlNode Node) : base(Doc, Node)
    {
      InitConstructor(parent);
    }

    protected override void GenerateLayoutInstance()
    {
      // The parent must be an Android_GroupBoxBase; for any other container the as-cast yields
      // null and the AddView call then throws.
      m_Layout = new Android_DrawAreaBase(this, XPixels, YPixels, PixelWidth, PixelHeight);
      Android_MainEngine.StaticInvokeUI(() =>
      {
        (Parent as Android_GroupBoxBase).AddView(m_Layout as Android_DrawAreaBase);
      });
    }
  }

  class Android_DrawAreaBase : Xamarin.Controls.SignaturePadView, OsIndependentGuiLib.I_DrawAreaBase
  {

    Android_DrawArea ParentDrawArea;
    int XPos = 0;
    int YPos = 0;
    int Breite = 0;
    int Hoehe = 0;
    FrameLayout.LayoutParams LayParam;

    /// <summary>
    /// Hiding the caption, prompt, line and clear label leaves only the drawing surface visible.
    /// </summary>
    public Android_DrawAreaBase(Android_DrawArea parent, float xpos, float ypos, float width, float height) : base(Android.App.Application.Context)
    {
      ParentDrawArea = parent;
      this.Caption.Text = "";
      this.Caption.Visibility = ViewStates.Invisible;
      this.SignaturePrompt.Text = "";
      this.SignaturePrompt.Visibility = ViewStates.Invisible;
      this.SignatureLine.Visibility = ViewStates.Invisible;
      this.ClearLabelText = "";
      this.ClearLabel.Visibility = ViewStates.Invisible;
      this.StrokeColor = Android.Graphics.Color.Black;
      this.BackgroundColor = Android.Graphics.Color.White;
      SetFrame(xpos, ypos, width, height);
      ConnectHandler();
    }
    public void ConnectHandler()
    {
    }

    public void DisconnectHandler()
    {
    }

    public bool GetVisible()
    {
      if (this.Visibility == ViewStates.Visible) return true;
      else return false;
    }

    public void SetVisible(bool value)
    {
      if (value) this.Visibility = ViewStates.Visible;
      else this.Visibility = ViewStates.Invisible;
    }

    /// <summary>
    /// Unlike the button, the frame is applied at once through DoRepaint, on whichever thread calls
    /// this method.
    /// </summary>
    public void SetFrame(float xpos, float ypos, float width, float height)
    {
      XPos = TConvertClass.FloatToInt(xpos);
      YPos = TConvertClass.FloatToInt(ypos);
      Breite = TConvertClass.FloatToInt(width);
      Hoehe = TConvertClass.FloatToInt(height);
      DoRepaint();
    }

    void UpdateFrame()
    {
      // Layout parameters are replaced only when none exist or the size changed.
      if ((this.LayoutParameters == null) || (this.LayoutParameters.Width != Breite) || (this.LayoutParameters.Height != Hoehe))
      {
        LayParam = new Android.Widget.FrameLayout.LayoutParams(Breite, Hoehe);
        LayParam.Gravity = GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
        this.LayoutParameters = LayParam;
        this.SetPaddingRelative(0, 0, 0, 0);
      }
    }

    void UpdatePosition()
    {
      SetX(XPos);
      SetY(YPos);
    }

    public void DoRepaint()
    {
      UpdateFrame();
      UpdatePosition();
    }


    public void ClearDrawArea()
    {
      this.Clear();
    }

    /// <summary>
    /// Renders the strokes in black on white, scales the image to 250 by 250 pixels and encodes it
    /// as PNG at quality 100. If that throws, a blank 250 by 250 ARGB PNG is encoded instead, so a
    /// failure still returns an image of the same size.
    /// </summary>
    public byte[] GetDrawAreaContent()
    {
      byte[] result;
      try
      {
        Android.Graphics.Bitmap bom1 = this.GetImage(Android.Graphics.Color.Black, Android.Graphics.Color.White, true, true);
        Android.Graphics.Bitmap bom2 = Android.Graphics.Bitmap.CreateScaledBitmap(bom1, 250, 250, true);
        MemoryStream str = new MemoryStream();
        bom2.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, str);
        result = str.ToArray();
      }
      catch (System.Exception)
      {
        Android.Graphics.Bitmap Emptybom = Android.Graphics.Bitmap.CreateBitmap(250, 250, Android.Graphics.Bitmap.Config.Argb8888);
        MemoryStream EmptyStr = new MemoryStream();
        Emptybom.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, EmptyStr);
        result = EmptyStr.ToArray();
      }
      return result;
    }
  }
}
