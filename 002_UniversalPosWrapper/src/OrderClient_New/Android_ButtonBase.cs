/*
 * Draws and drives a custom Android push button for the platform-neutral button interface. The
 * setters only store geometry, colours, font and alignment. DoRepaint later applies them all on
 * the UI thread and builds a cached gradient background with separate normal and pressed states.
 * On a press the view records the screen position and time. On release it classifies the gesture
 * as a plain click or an up, down, left or right stroke, and forwards it to the owning
 * Android_Button only if the release came quickly enough. ForceRefresh discards the cached
 * drawables so that new colours or a new shape take effect on the next repaint.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using TCoreLib;

using static OsIndependentGuiLib.OsIndependentButton;

namespace OrderClient_New
{
  public class Android_ButtonBase : Android.Widget.Button, OsIndependentGuiLib.I_ButtonBase
  {
    FrameLayout.LayoutParams LayParam;
    bool m_pressed;
    /// <summary>
    /// Setting this also sets the view's Pressed flag, which makes the state-list background switch
    /// to the pressed gradient.
    /// </summary>
    bool isPressed
    {
      get { return m_pressed; }
      set
      {
        m_pressed = value;
        Pressed = value;
      }
    }

    Android_Button ParentButton;
    /// <summary>
    /// Guards ConnectHandler and DisconnectHandler so the touch handler is attached at most once
    /// and detached only while attached.
    /// </summary>
    bool SignalsConnected;
    /// <summary>
    /// Time of the last press-down, compared against ClickThreshold or SwipeThreshold when the
    /// finger is lifted.
    /// </summary>
    DateTime LastPressDownTime = DateTime.Now;
    long ClickThreshold = 200; // 200ms
    long SwipeThreshold = 500; // 500ms
    int XPos = 0;
    int YPos = 0;
    /// <summary>
    /// Breite and Hoehe hold the pixel width and height from SetFrame and are used for the layout
    /// parameters, the touch rectangle and the round-button scaling.
    /// </summary>
    int Breite = 0;
    int Hoehe = 0;
    int FrameWidth = 0;
    float FontSize = 0;
    string FontName = "";
    Android.Graphics.Color FrameColor;
    Android.Graphics.Color TextColor;
    Android.Graphics.Color BackgroundColor;
    TCoreLib.TColor GradStart = new TCoreLib.TColor();
    TCoreLib.TColor GradEnd = new TCoreLib.TColor();
    float CornerRadius = 0;
    bool isRound = false;
    OsIndependentGuiLib.ButtonTemplate.PossibleAlignement TextAlignement;
    /// <summary>
    /// Both gradient drawables and the state list are built once by UpdateDrawable and reused until
    /// ForceRefresh disposes them.
    /// </summary>
    GradientDrawable DrawableNormal;
    GradientDrawable DrawablePressed;
    TCoreLib.TColor GradStartPressed;
    TCoreLib.TColor GradEndPressed;
    float[] buttonColorHueArray = new float[4];
    StateListDrawable stateListDrawable;
    /// <summary>
    /// Press-down position in raw screen coordinates rather than view-local ones, so the swipe
    /// distance is measured on the screen.
    /// </summary>
    float startx, starty;

    /// <summary>
    /// Stores the frame and attaches the touch handler; nothing is drawn until DoRepaint runs.
    /// SetFrame must come before ConnectHandler because the touch-delegate rectangle uses the
    /// stored size.
    /// </summary>
    public Android_ButtonBase(Android_Button parent, float xpos, float ypos, float width, float height) : base(Android.App.Application.Context)
    {
      ParentButton = parent;
      SetFrame(xpos, ypos, width, height);
      this.SetAllCaps(false);
      ConnectHandler();
    }

    public bool GetVisible()
    {
      if (this.Visibility == ViewStates.Visible) return true;
      else return false;
    }

    public void SetVisible(bool value)
    {
      // Runs on the UI thread; hiding uses Invisible, so the button keeps its place in the layout.
      Android_MainEngine.StaticInvokeUI(() =>
      {
        if (value) this.Visibility = ViewStates.Visible;
        else this.Visibility = ViewStates.Invisible;
      });
    }

    public void InitTitleLable()
    {
    }


    public void ConnectHandler()
    {
      if (!SignalsConnected)
      {
        // The delegate rectangle spans from 0,0 to the size known at connect time. A later
        // SetFrame does not change it, because the guard prevents connecting again.
        this.TouchDelegate = new Android.Views.TouchDelegate(new Android.Graphics.Rect(0, 0, Breite, Hoehe), this.RootView);
        base.Touch += InternalButton_Touch;
        SignalsConnected = true;
      }
    }

    public void DisconnectHandler()
    {
      if (SignalsConnected)
      {
        base.Touch -= InternalButton_Touch;
        SignalsConnected = false;
      }
    }

    /// <summary>
    /// Only stores the values, rounded by TConvertClass.FloatToInt; the view is moved and resized
    /// when DoRepaint runs.
    /// </summary>
    public void SetFrame(float xpos, float ypos, float width, float height)
    {
      XPos = TConvertClass.FloatToInt(xpos);
      YPos = TConvertClass.FloatToInt(ypos);
      Breite = TConvertClass.FloatToInt(width);
      Hoehe = TConvertClass.FloatToInt(height);
    }

    void UpdateFrame()
    {
      // Layout parameters are replaced only when none exist or the size changed, so an unchanged
      // size causes no new layout on repaint.
      if ((this.LayoutParameters == null) || (this.LayoutParameters.Width != Breite) || (this.LayoutParameters.Height != Hoehe))
      {

        LayParam = new Android.Widget.FrameLayout.LayoutParams(Breite, Hoehe);
        LayParam.Gravity = GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
        this.LayoutParameters = LayParam;
        this.SetWidth(Breite);
        this.SetHeight(Hoehe);
        this.SetPaddingRelative(0, 0, 0, 0);
        this.SetIncludeFontPadding(false);
      }
    }

    void UpdatePosition()
    {
      // Position is applied through the view's X and Y properties rather than through layout
      // margins.
      SetX(XPos);
      SetY(YPos);
    }

    public void SetFrameWidth(float value) { FrameWidth = TConvertClass.FloatToInt(value); }
    public void SetFontSize(float value) { FontSize = value; }
    public void SetFontName(string value) { FontName = value; }

    public static void SetAndroidColor(TCoreLib.TColor SourceColor, ref Android.Graphics.Color DestinationColor)
    {
      // Alpha is forced to 255, so every colour set through this helper is fully opaque; only red,
      // green and blue come from the source.
      DestinationColor.A = 255;
      DestinationColor.R = SourceColor.Red;
      DestinationColor.G = SourceColor.Green;
      DestinationColor.B = SourceColor.Blue;
    }

    public void SetGradStart(TCoreLib.TColor color) { GradStart.FillColorWith(color); }
    public void SetGradEnd(TCoreLib.TColor color) { GradEnd.FillColorWith(color); }
    public void SetFrameColor(TCoreLib.TColor color) { SetAndroidColor(color, ref FrameColor); }
    public void SetTextColor(TCoreLib.TColor color) { SetAndroidColor(color, ref TextColor); }
    public void SetBackgroundColor(TCoreLib.TColor color) { SetAndroidColor(color, ref BackgroundColor); }
    public void SetCornerRadius(float value) { CornerRadius = value; }
    public void SetBitmapName(string value) { }
    public void SetRoundButton(bool value) { isRound = value; }
    public void SetCurrentText(string value) { this.Text = value; }
    public string GetCurrentText() { return this.Text; }

    public void ReleaseFont()
    {
    }
    public void SetTextAlignment(OsIndependentGuiLib.ButtonTemplate.PossibleAlignement value)
    {
      TextAlignement = value;
    }

    void UpdateTextAlignement()
    {
      // The center case and the default give the same gravity, so any alignment other than left or
      // right centres the text.
      switch (TextAlignement)
      {
        case (OsIndependentGuiLib.ButtonTemplate.PossibleAlignement.left):
          {
            this.Gravity = GravityFlags.Left | GravityFlags.CenterVertical | GravityFlags.Center | GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
            break;
          }
        case (OsIndependentGuiLib.ButtonTemplate.PossibleAlignement.right):
          {
            this.Gravity = GravityFlags.Right | GravityFlags.CenterVertical | GravityFlags.Center | GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
            break;
          }
        case (OsIndependentGuiLib.ButtonTemplate.PossibleAlignement.center):
          {
            this.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical | GravityFlags.Center | GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
            break;
          }
        default:
          {
            this.Gravity = GravityFlags.CenterHorizontal | GravityFlags.CenterVertical | GravityFlags.Center | GravityFlags.ClipHorizontal | GravityFlags.ClipVertical;
            break;
          }
      }
    }

    /// <summary>
    /// Clamps each offset to half of the matching side; e.g. with Breite 30 and XOffset 20, 2*20
    /// exceeds 30, so XOffset becomes 15.
    /// </summary>
    void AdaptOffsets(ref float XOffset, ref float YOffset)
    {
      if (Breite < (2 * XOffset)) XOffset = Breite / 2f;
      if (Hoehe < (2 * YOffset)) YOffset = Hoehe / 2f;
    }

    /// <summary>
    /// Disposing and nulling both drawables makes UpdateDrawable rebuild them with the current
    /// colours, shape and stroke during this repaint.
    /// </summary>
    public void ForceRefresh()
    {
      if (DrawableNormal != null)
      {
        DrawableNormal.Dispose();
        DrawableNormal = null;
      }
      if (DrawablePressed != null)
      {
        DrawablePressed.Dispose();
        DrawablePressed = null;
      }
      DoRepaint();
    }


    public void UpdateDrawable()
    {
      // This block runs only when no drawable exists; otherwise the cached state list is reused,
      // so style changes need ForceRefresh to show.
      if (DrawableNormal == null)
      {

        // The pressed gradient colours are derived from the normal ones rather than set
        // separately.
        OsIndependentGuiLib.OsIndependentUIItem.CalcPressedColor(GradStart, out GradStartPressed);
        OsIndependentGuiLib.OsIndependentUIItem.CalcPressedColor(GradEnd, out GradEndPressed);

        int[] GradColors = { (int)GradStart.getIntFromColor(), (int)GradEnd.getIntFromColor() };
        int[] GradColorsPressed = { (int)GradStartPressed.getIntFromColor(), (int)GradEndPressed.getIntFromColor() };

        // BottomTop places the first colour, GradStart, at the bottom edge and GradEnd at the top.
        DrawableNormal = new GradientDrawable(GradientDrawable.Orientation.BottomTop, GradColors);
        DrawablePressed = new GradientDrawable(GradientDrawable.Orientation.BottomTop, GradColorsPressed);
        if (!isRound)
        {
          DrawableNormal.SetShape(ShapeType.Rectangle);
          DrawablePressed.SetShape(ShapeType.Rectangle);
        }
        else
        {

          // d is the shorter side of the frame.
          int d = Breite;
          if (d > Hoehe) d = Hoehe;
          float PosX = FrameWidth;
          float PosY = FrameWidth;
          float XOffs = TConvertClass.FloatToInt((float)(PosX + (Breite - d) / 2.0));
          float YOffs = TConvertClass.FloatToInt((float)(PosY + (Hoehe - d) / 2.0));
          float fb;
          // fb is the width-to-height ratio, falling back to 1 when the height is zero to avoid a
          // division by zero.
          if (Hoehe != 0) fb = (float)Breite / Hoehe; else fb = 1f;
          // Taller than wide, e.g. 100 by 200: d is 100 and fb is 0.5, so ScaleY 0.5 shrinks the
          // view to look 100 by 100 and the oval appears as a circle.
          if (Hoehe > d) {
            this.ScaleY = fb;
            this.TextScaleX = 1;
          }
          else {
            // Wider or square, e.g. 200 by 100: fb is 2, so ScaleX 0.5 narrows the view to look
            // 100 by 100 and TextScaleX 2 widens the glyphs back against that squeeze. A square
            // gives fb 1 and no change.
            this.ScaleX = 1/fb;
            this.TextScaleX = fb; // bring number back to central origin
          }
          DrawableNormal.SetShape(ShapeType.Oval);
          DrawablePressed.SetShape(ShapeType.Oval);
        }
        DrawableNormal.SetCornerRadius(CornerRadius);
        DrawablePressed.SetCornerRadius(CornerRadius);
        DrawableNormal.SetStroke(FrameWidth, FrameColor);
        DrawablePressed.SetStroke(FrameWidth, FrameColor);
        stateListDrawable = new StateListDrawable();
        // The pressed entry must come first: a state list uses the first matching entry, and the
        // empty state set added last matches every state.
        stateListDrawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, DrawablePressed);
        stateListDrawable.AddState(new int[] { }, DrawableNormal);
      }
      // Assigned on every repaint, so it replaces the plain background colour set earlier in
      // DoRepaint.
      this.Background = stateListDrawable;
    }

    void UpdateBorder()
    {
      // Padding equal to the stroke width keeps the text inside the drawn frame.
      this.SetPadding(FrameWidth, FrameWidth, FrameWidth, FrameWidth);
    }


    void UpdateFont()
    {
      // The font is looked up by name through the engine with the default font type as fallback;
      // the size is set in points.
      Android_Font foundFont = Android_MainEngine.GetFont(FontName, OsIndependentGuiLib.TFont.PossibleFonts.Default);
      this.Typeface = foundFont.Typeface;
      this.SetTextSize(Android.Util.ComplexUnitType.Pt, FontSize);
    }

    public void DoRepaint()
    {
      // All updates run in one UI-thread action in this order, so size, position and padding are
      // set before the font and the background are applied.
      Android_MainEngine.StaticInvokeUI(() =>
      {
        UpdateTextAlignement();
        UpdateFrame();
        UpdatePosition();
        UpdateBorder();
        // These calls pass Android.Graphics.Color values, so they reach the Android view
        // overloads, not the TColor setters of this class.
        SetBackgroundColor(BackgroundColor);
        SetTextColor(TextColor);
        UpdateFont();
        UpdateDrawable();
      });

    }

    /// <summary>
    /// Shared by every button and computed once from the display size. While display metrics are
    /// unavailable it stays 0 and is retried on the next call.
    /// </summary>
    static double m_minradius = 0;

    double MinRadius()
    {
      if (m_minradius == 0)
      {
        Android.Util.DisplayMetrics displayMetrics = Android.App.Application.Context.Resources.DisplayMetrics;
        if (displayMetrics != null)
        {
          int Height = displayMetrics.HeightPixels;
          int Width = displayMetrics.WidthPixels;
          // For a 1080 by 1920 screen the diagonal is about 2203 pixels, which gives a minimum
          // swipe distance of about 110 pixels.
          double diag = System.Math.Sqrt((float)Height * Height + (float)Width * Width);
          m_minradius = 0.05 * diag; // 5% of screen diagonale
        }
      }
      return m_minradius;
    }



    /// <summary>
    /// Classifies the release by the movement since press-down; movement not longer than MinRadius
    /// stays a normal click. Otherwise a vertical stroke needs a horizontal share within ±0.80 and
    /// a vertical share beyond ±0.15. The horizontal test runs second, so it wins where both fit.
    /// E.g. a move of (0, -200) past a 110-pixel radius gives factor 0, factor2 -1 and StrokeUp,
    /// while a 45-degree move (141, 141) meets both tests and ends as StrokeRight.
    /// </summary>
    void EvalueSwipe(float diffx, float diffy)
    {
      PossibleClickType res = PossibleClickType.NormalClick;
      double factor, factor2;
      double cutoff_50degree = 0.15;
      double cutoff_30degree = 0.80;
      double diagLength = System.Math.Sqrt(diffx * diffx + diffy * diffy);
      if (diagLength > MinRadius())
      {
        factor = diffx / diagLength;
        factor2 = diffy / diagLength;
        if ((factor >= -cutoff_30degree) && (factor <= cutoff_30degree))
        {
          if (factor2 < -cutoff_50degree) res = PossibleClickType.StrokeUp;
          if (factor2 > cutoff_50degree) res = PossibleClickType.StrokeDown;
        }
        if ((factor2 >= -cutoff_30degree) && (factor2 <= cutoff_30degree))
        {
          if (factor < -cutoff_50degree) res = PossibleClickType.StrokeLeft;
          if (factor > cutoff_50degree) res = PossibleClickType.StrokeRight;
        }
      }
      // The action fires only for a release within 200 ms of press-down for a click, or within 500
      // ms for a stroke. Slower releases do nothing but still clear the pressed state.
      double diff_time = DateTime.Now.Subtract(LastPressDownTime).TotalMilliseconds;
      if (((res == PossibleClickType.NormalClick) && (diff_time <= ClickThreshold)) || ((res != PossibleClickType.NormalClick) && (diff_time <= SwipeThreshold)))
      {
        ParentButton.DoButtonAction(res);
      }
      // Clearing the flag and refreshing the drawable state returns the background to the normal
      // gradient.
      isPressed = false;
      RefreshDrawableState();
    }

    void InternalButton_Touch(object sender, View.TouchEventArgs e)
    {
      // EvalueSwipe is reached only by an Up while isPressed is still set. Cancel, Outside and any
      // unlisted action clear the flag, so a later Up is ignored. Move leaves the flag set, so
      // dragging can become a stroke.
      switch (e.Event.Action)
      {
        case MotionEventActions.Up:
          {
            float diffx = e.Event.RawX - startx;
            float diffy = e.Event.RawY - starty;
            if (isPressed) EvalueSwipe(diffx, diffy);
            break;
          }
        case MotionEventActions.Down:
          {
            startx = e.Event.RawX;
            starty = e.Event.RawY;
            isPressed = true;
            LastPressDownTime = DateTime.Now;
            this.RefreshDrawableState();
            break;
          }
        case MotionEventActions.Cancel:
          {
            isPressed = false;
            break;
          }
        case MotionEventActions.Outside:
          {
            isPressed = false;
            break;
          }
        case MotionEventActions.Move: break;
        default: isPressed = false; break;
      }
    }

    /// <summary>
    /// Returning false without calling the base handler means the button does not react to keys and
    /// reports them as not handled.
    /// </summary>
    public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
    {
      return false;
    }
    public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
    {
      return false;
    }
  }
}
