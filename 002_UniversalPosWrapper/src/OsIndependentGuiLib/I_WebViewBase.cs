/*
 * Platform-neutral web view: the page it shows, handler attach and detach, reload, visibility and
 * frame.
 */
namespace OsIndependentGuiLib
{
    public interface I_WebViewBase
    {
        string WebPage { get; set; }

        void ConnectHandler();
        void DisconnectHandler();
        void ReloadPage();
        bool GetVisible();
        void SetVisible(bool value);
        void SetFrame(float xpos, float ypos, float width, float height);
    }
}
