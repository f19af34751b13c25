/*
 * Builds the Android versions of the platform-independent screen controls: draw areas, buttons,
 * group boxes, list views and web views. Each can be built from an XML node or from an explicit
 * name, state, position and size. Every factory casts its parent to Android_GroupBoxBase, except
 * the web views, which cast it to I_OsIndependentGuiContainer; any other parent throws
 * InvalidCastException. Colours added by the theme go into the colour dictionary of the global
 * engine's POS system.
 */
using OsIndependentGuiLib;
using TCoreLib;
using System;
using System.Net.Mail;

namespace OrderClient_New
{
    public class Android_Theme : OsIndependBaseTheme
    {


        /// <summary>
        /// Stores each theme colour in the POS system held by the global engine rather than in this
        /// theme object.
        /// </summary>
        protected override void AddColor(string colorname, TColor Col)
        {
            OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.GetPosSystem().AddColorToColorDict(colorname, Col);
        }

        public override OsIndependentDrawArea CreateNewDrawArea(object Parent, System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
        {
            return new Android_DrawArea((Android_GroupBoxBase)Parent, Doc, Node);
        }

        public override OsIndependentButton CreateNewButton(object Parent, System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
        {
            return new Android_Button((Android_GroupBoxBase)Parent, Doc, Node);
        }

        public override OsIndependentGroupBox CreateNewGroupBox(object Parent, System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
        {
            return new Android_GroupBox((Android_GroupBoxBase)Parent, Doc, Node);
        }

        public override OsIndependentListView CreateNewList(object Parent, System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
        {
            return new Android_ListView((Android_GroupBoxBase)Parent, Doc, Node);
        }

        protected override OsIndependentMainEngine GetEngine()
        {
            return OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine;
        }

        public override OsIndependentGroupBox CreateNewGroupBox(object Parent, string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, float gridwidth, float gridheight, string templatename)
        {
            return new Android_GroupBox((Android_GroupBoxBase)Parent, name,categorystate,currentstate, xpos,ypos,width,height,gridwidth,gridheight,templatename);
        }

        /// <summary>
        /// This overload has no key parameter and forwards an empty string as the key to the
        /// Android_Button constructor.
        /// </summary>
        public override OsIndependentButton CreateNewButton(object Parent, string name, string categorystate, string actualstate, float xpos, float ypos, float width, float height, string text, string templatename)
        {
      
            return new Android_Button((Android_GroupBoxBase)Parent, name, categorystate, actualstate, xpos, ypos, width, height, text, templatename,"");
        }

        /// <summary>
        /// The device identifier reported to the base theme is Android_DeviceHardware.Version.
        /// </summary>
        protected override string GetCurrentDeviceHardwareIdentifier()
        {
            return Android_DeviceHardware.Version;
        }

        public override OsIndependentListView CreateNewList(object parent, string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, string templatename, System.Collections.Generic.List<ListViewItemClass> items)
        {
            return new Android_ListView((Android_GroupBoxBase)parent,name,categorystate, currentstate,  xpos,  ypos,  width,  height,  templatename, items);
        }

        public override OsIndependentButton CreateNewButton(object parent, string name, string categorystate, string actualstate, float xpos, float ypos, float width, float height, string text, string templatename, string key)
        {
            return new Android_Button((Android_GroupBoxBase)parent, name, categorystate, actualstate, xpos, ypos, width, height, text, templatename, key);
        }
        /// <summary>
        /// The web view is constructed inside StaticInvokeUI, on the UI thread, with the
        /// application context. ret is read after StaticInvokeUI returns, so it holds the new view
        /// only if the lambda has run by then; otherwise null is returned.
        /// </summary>
        public override OsIndependentWebView CreateNewWebView(object Parent, System.Xml.XmlDocument Doc, System.Xml.XmlNode Node)
        {
           Android_WebView ret = null;
            Android_MainEngine.StaticInvokeUI(() =>
            {
                ret=new Android_WebView(Android.App.Application.Context, (OsIndependentGuiLib.I_OsIndependentGuiContainer)Parent, Doc, Node);
            });
            return ret;
              
        }

        /// <summary>
        /// Same UI-thread construction as the XML overload, with the page passed directly as
        /// webpage.
        /// </summary>
        public override OsIndependentWebView CreateNewWebView(object Parent, string name, string categorystate, string currentstate, float xpos, float ypos, float width, float height, string templatename, string webpage)
        {
            Android_WebView ret = null;
            Android_MainEngine.StaticInvokeUI(() =>
            {
                
            ret= new Android_WebView(Android.App.Application.Context,(I_OsIndependentGuiContainer)Parent, name, categorystate, currentstate, xpos, ypos, width, height, templatename, webpage);
            });
            return ret;
        }
    }
}
