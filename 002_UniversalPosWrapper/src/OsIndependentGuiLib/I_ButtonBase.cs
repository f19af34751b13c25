/*
 * Platform-neutral button contract: attaching and detaching its handler, visibility, frame, font,
 * text alignment, colours including a gradient's start and end, frame width, corner radius,
 * bitmap, round shape, current text, and calls to force a refresh or a repaint.
 */
using TCoreLib;

namespace OsIndependentGuiLib
{
    public interface I_ButtonBase
    {
        void ConnectHandler();
        void DisconnectHandler();
        void InitTitleLable();
        bool GetVisible();
        void SetVisible(bool value);
        void SetFrame(float xpos, float ypos, float width, float height);
        void SetFontSize(float value);
        void SetFontName(string value);
        void SetTextAlignment(ButtonTemplate.PossibleAlignement value);
        void SetTextColor(TColor color);
        void SetBackgroundColor(TColor color);
        void SetGradStart(TColor color);
        void SetGradEnd(TColor color);
        void SetFrameColor(TColor color);
        void SetFrameWidth(float value);
        void SetCornerRadius(float value);
        void SetBitmapName(string value);
        void SetRoundButton(bool value);
        void SetCurrentText(string value);
        string GetCurrentText();
        void ForceRefresh();
        void DoRepaint();
    }
}
