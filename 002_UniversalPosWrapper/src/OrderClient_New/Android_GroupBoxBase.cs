/*
 * A FrameLayout that hosts child views at pixel positions and carries the grid dimensions its
 * children use to convert grid units into pixels. It copies the root's layout parameters and
 * places itself through margins and left/top. It records its pixel size and origin for GetXRes,
 * GetYRes, GetXPos and GetYPos, then adds itself to the root on the UI thread.
 */
using Android.Views;
using Android.Widget;
using TCoreLib;

namespace OrderClient_New
{
  public class Android_GroupBoxBase : Android.Widget.FrameLayout, OsIndependentGuiLib.I_OsIndependentGuiContainer
  {
    FrameLayout.LayoutParams LayParam;
    float PixelWidth;
    float PixelHeight;
    float XPixel;
    float YPixel;

    /// <summary>
    /// The 1000 by 1000 defaults apply only until the constructor assigns the given grid size.
    /// </summary>
    static float GridWidthDefaultValue = 1000;
    static float GridHeightDefaultValue = 1000;
    float m_GridWidth = GridWidthDefaultValue;
    float m_GridHeight = GridHeightDefaultValue;

    public Android_GroupBoxBase(Android.Widget.FrameLayout RootWindow, float gridwidth, float gridheight, float xpos, float ypos, float pixelwidth, float pixelheight) : base(RootWindow.Context)
    {
      // Starts from a copy of the root's parameters, then overrides the margins, width and height
      // with the rounded pixel values.
      LayParam = new FrameLayout.LayoutParams(RootWindow.LayoutParameters);
      LayParam.SetMargins(TConvertClass.FloatToInt(xpos), TConvertClass.FloatToInt(ypos), 0, 0);
      LayParam.Width = TConvertClass.FloatToInt(pixelwidth);
      LayParam.Height = TConvertClass.FloatToInt(pixelheight);
      this.LayoutParameters = LayParam;
      this.Left = TConvertClass.FloatToInt(xpos);
      this.Top = TConvertClass.FloatToInt(ypos);
      GridWidth = gridwidth;
      GridHeight = gridheight;
      PixelWidth = pixelwidth;
      PixelHeight = pixelheight;
      XPixel = xpos;
      YPixel = ypos;
      // Black is the starting background until an owner sets another colour.
      this.SetBackgroundColor(Android.Graphics.Color.Black);
      Android_MainEngine.StaticInvokeUI(() =>
      {
        RootWindow.AddView(this);
      });
    }

    public float GridWidth
    {
      get { return m_GridWidth; }
      set { m_GridWidth = value; }
    }
    public float GridHeight
    {
      get { return m_GridHeight; }
      set { m_GridHeight = value; }
    }

    public bool Visible
    {
      get { if (this.Visibility == ViewStates.Visible) return true; else return false; }
      set
      {
        if (value) this.Visibility = ViewStates.Visible;
        else this.Visibility = ViewStates.Invisible;
      }
    }

    public float GetXRes()
    {
      return PixelWidth;
    }

    public float GetYRes()
    {
      return PixelHeight;
    }

    public float GetXPos()
    {
      return XPixel;
    }

    public float GetYPos()
    {
      return YPixel;
    }
  }
}
