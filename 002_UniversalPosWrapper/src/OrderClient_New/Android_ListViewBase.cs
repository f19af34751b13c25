/*
 * Native ListView placed absolutely inside a FrameLayout: FrameLayout layout params set its size,
 * and SetX/SetY set its position. ResizeFrame only stores rounded pixel values. UpdateFrame
 * applies them in the constructor and in DoReloadData, while UpdatePosition runs only in
 * DoReloadData. Visibility, layout params, background colour, scrolling and the adapter are
 * changed through Android_MainEngine.StaticInvokeUI so that they run on the UI thread.
 */
using Android.Widget;
using OsIndependentGuiLib;
using TCoreLib;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.OS;

namespace OrderClient_New
{
    public class Android_ListViewBase : ListView, I_ListViewBase
    {
        private Android_TableSource TableSource;
        /// <summary>
        /// Geometry in whole pixels, converted from floats by ResizeFrame.
        /// </summary>
        private int XPos, YPos, Breite, Hoehe;

        public FrameLayout.LayoutParams LayParam;



        public Android_ListViewBase(float xpos, float ypos, float breite, float hoehe)
            : base(Android.App.Application.Context)
        {

            ResizeFrame(xpos, ypos, breite, hoehe);
            UpdateFrame();

        }



        public bool Visible
        {
            get
            {
                if (this.Visibility == ViewStates.Visible)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

            // Hiding uses Invisible rather than Gone, so the view keeps its space in the frame.
            set
            {
                Android_MainEngine.StaticInvokeUI(() =>
                {
                    if (value == true)
                    {
                        this.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        this.Visibility = ViewStates.Invisible;
                    }

                });

            }
        }



        /// <summary>
        /// Applies the stored geometry, then reloads the adapter's data. Before SetSource has run,
        /// TableSource is null and only the geometry is refreshed.
        /// </summary>
        public void DoReloadData()
        {
            UpdateFrame();
            UpdatePosition();

            this.RefreshDrawableState();
            if (TableSource != null)
            {
                TableSource.DoReloadData();
            }
        }

        private void UpdateFrame()
        {
            // New params are assigned only when there are none or the size changed, because
            // assigning LayoutParameters requests a new layout pass.
            if (this.LayoutParameters == null || this.LayoutParameters.Width != Breite || this.LayoutParameters.Height != Hoehe)
            {
                LayParam = new FrameLayout.LayoutParams(Breite, Hoehe);
                Android_MainEngine.StaticInvokeUI(() => { this.LayoutParameters = LayParam; });
            }
        }

        private void UpdatePosition()
        {
            this.SetX((float)XPos);
            this.SetY((float)YPos);
        }

        public void ResizeFrame(float xpos, float ypos, float breite, float hoehe)
        {
            XPos = TConvertClass.FloatToInt(xpos);
            YPos = TConvertClass.FloatToInt(ypos);
            Breite = TConvertClass.FloatToInt(breite);
            Hoehe = TConvertClass.FloatToInt(hoehe);

        }

        public void SetBackGroundColor(TColor color)
        {
            Android_MainEngine.StaticInvokeUI(() => { this.SetBackgroundColor(Color.Rgb(color.Red, color.Green, color.Blue)); });

        }

        /// <summary>
        /// Scrolls to the last index, Count-1, and does nothing for an empty list. Animated picks
        /// smooth scrolling over an instant jump with SetSelection.
        /// </summary>
        public void ScrollToEnd(bool Animated)
        {
            if (TableSource.Parent.ItemList.Count > 0)
            {
                Android_MainEngine.StaticInvokeUI(() =>
                {
                    if (Animated == true)
                    {
                        this.SmoothScrollToPosition(TableSource.Parent.ItemList.Count - 1);
                    }
                    else
                    {
                        this.SetSelection(TableSource.Parent.ItemList.Count - 1);
                    }

                });
            }
        }

        public void SetSource(I_ListViewTableSource DatenQuelle)
        {
            // The source must be an Android_TableSource, or this cast throws.
            TableSource = (Android_TableSource)DatenQuelle;
            Android_MainEngine.StaticInvokeUI(() => { this.Adapter = TableSource; });
        }


        /// <summary>
        /// Returning false without calling the base skips ListView's own key navigation and reports
        /// the key as unhandled.
        /// </summary>
        public override bool OnKeyUp([Android.Runtime.GeneratedEnumAttribute] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public override bool OnKeyDown([Android.Runtime.GeneratedEnumAttribute] Keycode keyCode, KeyEvent e)
        {
            return false;
        }

    }

}
