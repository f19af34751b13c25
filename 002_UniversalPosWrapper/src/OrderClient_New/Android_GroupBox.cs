/*
 * Android group box: the platform-neutral group box whose view is an Android_GroupBoxBase nested
 * inside its parent's container. The view is created lazily on first access to Layout, which
 * converts the grid position and size into pixels relative to the parent. RedrawGroupBox looks up
 * the named template and paints the view with the template's back colour.
 */
using Android.Graphics;
using android = Android.Widget;
using Android.Views;
using Android.Widget;
using System.Xml;
using OsIndependentGuiLib;
using TCoreLib;

namespace OrderClient_New
{
  public class Android_GroupBox : OsIndependentGroupBox
  {
    Android_GroupBoxBase m_Parent;
    public Android_GroupBoxBase Parent // parent of this groupbox
    {
      get { return m_Parent; }
      set { m_Parent = value; }
    }

    Android_GroupBoxBase m_Layout; // Layout of this groupbox
    public Android_GroupBoxBase Layout
    {
      get
      {
        // The first access creates the view, so Parent must already be set by then.
        if (m_Layout == null) InitializeLayoutContainer();
        return m_Layout;
      }
      set { m_Layout = value; }
    }
    public override object GetLayout()
    {
      return Layout;
    }

    bool Initialized;
    void InitializeLayoutContainer()
    {
      if (!Initialized)
      {
        // First convert to realworld values
        float pixel_width = Parent.GetXRes();
        float pixel_height = Parent.GetYRes();
        float xres = GetXRes();
        // Grid units are scaled by the parent's pixels per grid unit; e.g. a parent 800 pixels
        // wide with grid width 1000 places XPos 250 at 200 pixels.
        float pixelXpos = pixel_width * (XPos / Parent.GridWidth);
        float pixelYpos = pixel_height * (YPos / Parent.GridHeight);
        float pixelwidth = pixel_width * (Width / Parent.GridWidth);
        float pixelheight = pixel_height * (Height / Parent.GridHeight);

        // after this we know the real sizes. Now do the layout
        if (m_Layout == null) m_Layout = new Android_GroupBoxBase(Parent, GridWidth, GridHeight, pixelXpos, pixelYpos, pixelwidth, pixelheight);

        Initialized = true;
      }
    }

    Android.Graphics.Color backcol;
    protected override void RedrawGroupBox()
    {
      OsIndependentGuiLib.GroupBoxTemplate templ = OsIndependentMainEngine.GlobEngine.GroupBoxTemplateCache.FindOrCreate(TemplateName);
      TColor BackColor = OsIndependentGuiLib.OsIndependentUIItem.GetColorByName(templ.BackColorName);
      TColor BorderColor = OsIndependentGuiLib.OsIndependentUIItem.GetColorByName(templ.BorderColorName);
      TColor GradStart, GradEnd, GradStartPressed, GradEndPressed;
      TColor.CalcGradientColors(BackColor, out GradStart, out GradEnd, out GradStartPressed, out GradEndPressed);
      Layout.SetBackgroundColor(backcol);
      // The template's back colour is turned into an opaque Android colour before it is applied to
      // the view.
      Android_ButtonBase.SetAndroidColor(BackColor, ref backcol);

      Layout.SetBackgroundColor(backcol);

    }
    // Constructor

    public Android_GroupBox(Android_GroupBoxBase parentlayout, string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, float gridwidth, float gridheight, string templatename) : base(name, categorystate, currentstate, xpos, ypos, width, height, gridwidth, gridheight, templatename)
    {
      // Must be set before RedrawGroupBox, whose access to Layout builds the view from the
      // parent's size.
      Parent = parentlayout;
      RedrawGroupBox();
    }

    public Android_GroupBox(Android_GroupBoxBase parentlayout, XmlDocument Doc, XmlNode Node)
    {
      Parent = parentlayout;
      Load(Doc, Node);
      RedrawGroupBox();
    }

    public override bool Visible
    {
      get { if (this.Layout.Visibility == ViewStates.Visible) return true; else return false; }
      set
      {
        // The setter runs on the UI thread, while the getter reads the visibility directly.
        Android_MainEngine.StaticInvokeUI(() =>
        {
          if (value) this.Layout.Visibility = ViewStates.Visible;
          else this.Layout.Visibility = ViewStates.Invisible;
        });
      }
    }
  }
}
