/*
 * Platform-neutral drawing surface: handlers, visibility, frame, clearing, and reading its content
 * out as bytes.
 */
namespace OsIndependentGuiLib
{
    public interface I_DrawAreaBase
    {
        void ConnectHandler();
        void DisconnectHandler();
        bool GetVisible();
        void SetVisible(bool value);
        void SetFrame(float xpos, float ypos, float width, float height);
        void ClearDrawArea();
        byte[] GetDrawAreaContent();
    }
}
