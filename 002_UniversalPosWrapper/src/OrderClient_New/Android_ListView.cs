/*
 * Adapts a platform-neutral list view to Android: it builds the native list control, attaches it
 * to the parent frame on the UI thread, binds an adapter over the item list and turns raw touches
 * into clicks or left/right strokes on the item under the finger. A Down event records the start
 * point. The matching Up measures distance and duration, EvalueSwipe classifies the gesture, and
 * the end point is hit-tested to find the item. One static semaphore is shared by every instance,
 * so touch handling for all list views runs one event at a time, and the start and end fields only
 * mean something between a Down and its Up.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using UniversalPosWrapper;
using Android.Content;
using TCoreLib;
using Android.Runtime;
using System.Xml;
using OsIndependentGuiLib;
using Android.Graphics;

namespace OrderClient_New
{
    public class Android_ListView : OsIndependentListView
    {
        /// <summary>
        /// Makes ConnectTouchSignals attach the Touch handler once, even if the table source is
        /// generated again.
        /// </summary>
        private bool SignalsConnected = false;
        private float startx = 0;
        private float starty = 0;
        private float endx = 0;
        private float endy = 0;
        private long MinLongClickDauer = 1500;
        /// <summary>
        /// Upper limit in milliseconds on the Down-to-Up time; slower gestures are dropped
        /// entirely. A value of zero or less switches the limit off.
        /// </summary>
        private int IgnoreMaxDauer = 1000;
        /// <summary>
        /// Minimum swipe distance in pixels, cached for all instances; zero means it has not been
        /// computed yet.
        /// </summary>
        private static double m_minradius = 0;
        /// <summary>
        /// With a count of one this works as a lock that serialises the async touch handlers of
        /// every list view.
        /// </summary>
        private static System.Threading.SemaphoreSlim semaphore = new System.Threading.SemaphoreSlim(1);


        public Android_ListView(I_OsIndependentGuiContainer parent, String name, String categorystate, String currentstate, float xpos, float ypos, float width, float height, string templatename, List<ListViewItemClass> items)
            : base(name, categorystate, currentstate, xpos, ypos, width, height, templatename, items)
        {
            this.Parent = parent;
            DoInit();

        }

        public Android_ListView(I_OsIndependentGuiContainer parent, XmlDocument Doc, XmlNode Node)
        {
            // Parent is set before loading because GenerateLayoutInstance adds the native view to
            // it as a FrameLayout.
            this.Parent = parent;
            base.Load(Doc, Node);
            DoInit();
        }


        protected override void GenerateLayoutInstance()
        {

            m_Layout = new Android_ListViewBase(XPixels, YPixels, PixelWidth, PixelHeight);
            // Changes to the view hierarchy must happen on the UI thread, so adding the view is
            // posted there.
            Android_MainEngine.StaticInvokeUI(() => { ((FrameLayout)Parent).AddView((Android_ListViewBase)m_Layout); });
        }

        protected override void GenerateTableSourceInstance()
        {
            TableSource = new Android_TableSource(this, ItemList);
            ((Android_ListViewBase)Layout).SetSource((Android_TableSource)TableSource);
            // Touch handling is wired here, once Layout exists and already has its adapter.
            ConnectTouchSignals();
        }

        private void ConnectTouchSignals()
        {
            if (!SignalsConnected)
            {
                ((Android_ListViewBase)Layout).Touch += async (sender, e) =>
                {
                    // Handled stays false so the ListView keeps its own scrolling and selection.
                    e.Handled = false;
                    // The handler continues after an await, and Android may reuse the original
                    // event by then, so a copy is taken and recycled in finally.
                    MotionEvent ev = MotionEvent.Obtain(e.Event);
                    try
                    {
                        // Queuing events here makes a Down finish storing the start point before
                        // the following Up reads it.
                        await semaphore.WaitAsync();
                        // Touches on an invisible list are ignored, but the semaphore is still
                        // released.
                        if (Visible)
                        {
                            await Android_ListView_Touch(sender, new View.TouchEventArgs(false, ev));

                        }
                    }
                    catch (Exception E)
                    {
                        TLog.ErrorException("Async ListView Touch Exception:", E);
                    }
                    finally
                    {
                        semaphore.Release();
                        ev.Recycle();
                    }

                };
                SignalsConnected = true;
            }

        }

        /// <summary>
        /// Takes 5% of the screen diagonal once and caches it. For example, a 1280x800 screen has a
        /// diagonal of about 1509.4 px, which gives a minimum swipe of about 75.5 px.
        /// </summary>
        private double MinRadius()
        {
            if (m_minradius == 0)
            {
                int mywidth = MainActivity.GetCurrentActivity().ScreenXres;
                int myheight = MainActivity.GetCurrentActivity().ScreenYres;
                double hypo = Math.Sqrt(mywidth * mywidth + myheight * myheight);
                double MinRadiusPercentage = 5; //5% der hypothenuse
                m_minradius = (MinRadiusPercentage / 100) * hypo;
            }
            return m_minradius;
        }

        private ListViewItemClass CalcClickedItem(out int ClickedItemId)
        {
            // PointToPosition returns a negative value when no row is under the point. Otherwise
            // the position is used directly as an index into ItemList.
            ClickedItemId = ((Android_ListViewBase)Layout).PointToPosition(TConvertClass.FloatToInt(endx), TConvertClass.FloatToInt(endy));
            if (ClickedItemId >= 0)
            {
                return ItemList[ClickedItemId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A move no longer than MinRadius is a normal click. A longer move is reduced to a unit
        /// direction and kept only if its vertical part lies within ±0.8, which makes the
        /// horizontal part at least 0.6, so it always becomes a stroke. Example: dx=-100, dy=30
        /// gives a length of about 104.4, x=-0.958 and y=0.287, so StrokeLeft. dx=10, dy=200 gives
        /// y≈0.999, so there is no click at all.
        /// </summary>
        private async Task EvalueSwipe(float diffx, float diffy, long dauer, object sender)
        {
            PossibleClickType swipeDirection = PossibleClickType.NormalClick;

            double xpart, ypart;
            double diffpart = 15.0 / 100;
            double yminmax = 80.0 / 100;

            double srecke = Math.Sqrt(diffx * diffx + diffy * diffy);

            if (IgnoreMaxDauer > 0 && dauer > IgnoreMaxDauer)
            {
                return;
            }

            if (srecke > MinRadius())
            {
                xpart = diffx / srecke; ypart = diffy / srecke;
                if ((ypart >= -yminmax) && (ypart <= yminmax))
                {
                    if (xpart < (-diffpart)) { swipeDirection = PossibleClickType.StrokeLeft; }
                    if (xpart > (diffpart)) { swipeDirection = PossibleClickType.StrokeRight; }
                }
                else
                {
                    return;
                }
            }

            int ClickedItemId;
            ListViewItemClass SelectedListViewItem = CalcClickedItem(out ClickedItemId);
            if (SelectedListViewItem != null)
            {
                // When Android_DeviceHardware.DoStartKasseBackgrounded() is true, theme selection
                // entries are clicked through an awaited task; every other item uses ExecuteClick
                // directly.
                if (SelectedListViewItem.Item.GetItemType() == PossystemWrapperClass.PossibleItemType.ThemeSelectionEntry && Android_DeviceHardware.DoStartKasseBackgrounded())
                {
                    await GetAsyncExecuteClickTask(SelectedListViewItem, swipeDirection);
                }
                else
                {
                    ExecuteClick(SelectedListViewItem, swipeDirection);
                }
            }

        }


        private async Task DoAndroid_ListView_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Up:
                    float dx, dy;
                    // EventTime and DownTime are both in milliseconds, so dauer is how long the
                    // finger was down.
                    long dauer = e.Event.EventTime - e.Event.DownTime;
                    // The end point is kept in fields because CalcClickedItem reads it from there.
                    endx = e.Event.GetX();
                    endy = e.Event.GetY();
                    dx = endx - startx; dy = endy - starty;
                    await EvalueSwipe(dx, dy, dauer, sender);
                    break;

                case MotionEventActions.Down:
                    startx = e.Event.GetX();
                    starty = e.Event.GetY();
                    break;

                case MotionEventActions.Move:
                    break;

                case MotionEventActions.Cancel:
                    break;

                case MotionEventActions.Outside:
                    break;
            }

            e.Handled = false;

        }


        private async Task Android_ListView_Touch(object sender, View.TouchEventArgs e)
        {
            await DoAndroid_ListView_Touch(sender, e);

        }


    }



}
