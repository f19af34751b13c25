/*
 * Abstract drawing surface placed on a grid-based parent container. It converts its grid position
 * and size into pixels and forwards drawing, visibility and content requests to a platform layout
 * object that subclasses create on demand. Items built from XML also register themselves in the
 * engine's draw-area cache. Callers must run InitConstructor with the parent before any redraw,
 * because the pixel conversion reads the parent.
 */
using System.Xml;

namespace OsIndependentGuiLib
{
    public abstract class OsIndependentDrawArea : OsIndependentUIItem
    {
        public const string TagName = "drawarea";

        private I_OsIndependentGuiContainer m_Parent;
        public I_OsIndependentGuiContainer Parent { get { return m_Parent; } set { m_Parent = value; } }

        public override bool Visible { get { return Layout.GetVisible(); } set { Layout.SetVisible(value); } }

        protected I_DrawAreaBase m_Layout;
        /// <summary>
        /// Created lazily through GenerateLayoutInstance, which must assign m_Layout or Layout;
        /// otherwise the getter returns null. The setter unhooks the old layout's handlers before
        /// swapping, so only the current layout stays connected.
        /// </summary>
        protected I_DrawAreaBase Layout
        {
            get
            {
                if (m_Layout == null) GenerateLayoutInstance();
                return m_Layout;
            }
            set
            {
                if (m_Layout != null) m_Layout.DisconnectHandler();
                m_Layout = value;
                if (m_Layout != null) m_Layout.ConnectHandler();
            }
        }
        protected abstract void GenerateLayoutInstance();

        public OsIndependentDrawArea() : base()
        {
        }

        public OsIndependentDrawArea(XmlDocument Doc, XmlNode Node) : base(Doc, Node)
        {
            // Add to Cache dict for future quick use (must be called after this item is set with its VIsBinaryItem)
            OsIndependentMainEngine.GlobEngine.DrawAreaCache.AddToCacheDictIfNotExists(this);
        }

        public override void Load(XmlDocument Doc, XmlNode Node)
        {
            base.Load(Doc, Node);
        }

        protected float XPixels;
        protected float YPixels;
        protected float PixelWidth;
        protected float PixelHeight;

        protected void InitConstructor(I_OsIndependentGuiContainer parent)
        {
            Parent = parent;
            RedrawDrawArea();
        }

        /// <summary>
        /// Scales grid units by the parent's resolution. With XRes 800, GridWidth 10, XPos 5 and
        /// Width 2, XPixels is 400 and PixelWidth is 160.
        /// </summary>
        protected void RedrawDrawArea()
        {
            // Parent ermitteln, umrechnen, besonders Höhe sein Parent
            XPixels = (float)(Parent.GetXRes() * (XPos / Parent.GridWidth));
            YPixels = (float)(Parent.GetYRes() * (YPos / Parent.GridHeight));
            PixelWidth = (float)(Parent.GetXRes() * (Width / Parent.GridWidth));
            PixelHeight = (float)(Parent.GetYRes() * (Height / Parent.GridHeight));

            Layout.SetFrame(XPixels, YPixels, PixelWidth, PixelHeight);
        }

        public void ClearDrawArea()
        {
            Layout.ClearDrawArea();
        }

        public byte[] GetDrawAreaContent()
        {
            return (Layout.GetDrawAreaContent());
        }
    }
}
