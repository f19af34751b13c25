/*
 * Abstract embedded web page placed on a grid-based parent: it converts its grid position into
 * pixels and drives a platform layout object created on demand. Every constructor subscribes the
 * view to the POS system's URL-change and refresh events. The handlers act only when the event
 * names this view or addresses all views. InitConstructor must be called with the parent, since it
 * sets the page and then the pixel frame, in that order.
 */
using System;
using System.Xml;

namespace OsIndependentGuiLib
{
    public abstract class OsIndependentWebView : OsIndependentUIItem
    {
        public const string TagName = "webview";
        public const string WebPageString = "webpage";

        /// <summary>
        /// Public, static and not read-only, so it can be reassigned for all views at once.
        /// </summary>
        public static string WebPageDefaultValue = "http://www.vendor-site.example";

        private I_OsIndependentGuiContainer m_Parent;
        public I_OsIndependentGuiContainer Parent { get { return m_Parent; } set { m_Parent = value; } }

        protected I_WebViewBase m_Layout;
        /// <summary>
        /// Built lazily by GenerateLayoutInstance. As in the draw area, the setter disconnects the
        /// previous layout's handlers before replacing it.
        /// </summary>
        protected I_WebViewBase Layout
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

        protected OsIndependentWebView() : base()
        {
            ConnectChangeEvent(); 
        }

        protected OsIndependentWebView(XmlDocument Doc, XmlNode Node) : base(Doc, Node)
        {
            ConnectChangeEvent();
        }

        protected OsIndependentWebView(string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, string templatename)
            : base(name, categorystate, currentstate, xpos, ypos, width, height, templatename)
        {
            ConnectChangeEvent();
        }

        /// <summary>
        /// Guards against subscribing twice per instance. The POS system's events hold a reference
        /// to the view for as long as the subscription stays.
        /// </summary>
        private bool SignalsConnected;
        void ConnectChangeEvent()
        {
            if (!SignalsConnected)
            {
                OsIndependentMainEngine.GlobEngine.GetPosSystem().WebViewChangeUrl += new UniversalPosWrapper.PossystemWrapperClass.WebViewChangeUrlEventHandler(OsIndependentWebView_WebViewChangeUrl);
                OsIndependentMainEngine.GlobEngine.GetPosSystem().WebViewRefresh += new UniversalPosWrapper.PossystemWrapperClass.WebViewRefreshEventHandler(OsIndependentWebView_WebViewRefresh);

                SignalsConnected = true;
            }
        }

        /// <summary>
        /// Reloads for "all", an empty name, or this view's name in any letter case; "all" itself
        /// is compared case-sensitively.
        /// </summary>
        void OsIndependentWebView_WebViewRefresh(string webviewname)
        {
            if ((webviewname == "all") || (webviewname.ToLower() == Name.ToLower()) || (webviewname == ""))
            {
                Layout.ReloadPage();
            }
        }

        /// <summary>
        /// Unlike refresh, an empty name changes no view's URL; only "all" or this view's name
        /// matches.
        /// </summary>
        void OsIndependentWebView_WebViewChangeUrl(string newurl, string webviewname)
        {
            if ((webviewname == "all") || (webviewname.ToLower() == Name.ToLower()))
            {
                Layout.WebPage = newurl;
            }
        }

        protected float XPixels;
        protected float YPixels;
        protected float PixelWidth;
        protected float PixelHeight;

        protected virtual void InitConstructor(I_OsIndependentGuiContainer parent, string Url)
        {
            Parent = parent;
            Layout.WebPage = Url;
            RedrawWebView();
        }

        protected void RedrawWebView()
        {
            // Parent ermitteln, umrechnen, besonders Höhe sein Parent
            XPixels = (float)(Parent.GetXRes() * (XPos / Parent.GridWidth));
            YPixels = (float)(Parent.GetYRes() * (YPos / Parent.GridHeight));
            PixelWidth = (float)(Parent.GetXRes() * (Width / Parent.GridWidth));
            PixelHeight = (float)(Parent.GetYRes() * (Height / Parent.GridHeight));

            Layout.SetFrame(XPixels, YPixels, PixelWidth, PixelHeight);
        }
    }
}
