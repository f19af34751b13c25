/*
 * Platform-neutral list view: visibility, data reload, resizing, background colour, and scrolling
 * to the end, optionally animated.
 */
using TCoreLib;

namespace OsIndependentGuiLib
{
    public interface I_ListViewBase
    {
        bool Visible { get; set; }

        void DoReloadData();
        void ResizeFrame(float xpos, float ypos, float breite, float hoehe);
        void SetBackGroundColor(TColor color);
        void ScrollToEnd(bool Animated);
    }
}
