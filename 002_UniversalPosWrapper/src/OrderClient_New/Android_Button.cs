/*
 * Android binding of OsIndependentButton. Both constructors pass geometry or an XML node to the
 * base class and then call InitConstructor with the parent and the button text.
 * GenerateLayoutInstance builds the native Android_ButtonBase from the pixel geometry and adds it
 * to the parent group box on the UI thread. Repainting and visibility are delegated to that native
 * view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Application = Android.App.Application ;
using View = Android.Views.View;
using OsIndependentGuiLib;
using System.Xml;
using Android.Provider;
using Android.Graphics;
using System.Runtime;
using Xamarin.Essentials;
using TCoreLib;
using NLog;
using Android.Media;

namespace OrderClient_New;

public class Android_Button : OsIndependentButton
{
    /// <summary>
    /// Casts m_Layout to Android_ButtonBase, which is the type GenerateLayoutInstance assigns;
    /// IsShown also reflects whether the view's ancestors are visible.
    /// </summary>
    public override bool ButtonVisibleInUi => ((Android_ButtonBase)m_Layout).IsShown;

    public Android_Button(I_OsIndependentGuiContainer parent, string name, string categorystate, string actualstate, float xpos, float ypos, float width, float height, string text, string templatename, string key) 
        : base(name, categorystate, actualstate, xpos, ypos, width, height, templatename, key)
    {
        InitConstructor(parent, text);
    }

    public Android_Button(I_OsIndependentGuiContainer parent, System.Xml.XmlDocument Doc, System.Xml.XmlNode Node) : base(Doc, Node)
    {
        // The button text is read from the XML node's attribute, with TextDefaultValue when the
        // attribute is absent.
        InitConstructor( parent, TXmlNode.GetAttribute(Doc, Node, TextString, TextDefaultValue));
    }

    protected override void DoRepaint()
    {
        Layout.DoRepaint();
    }

    protected override void GenerateLayoutInstance()
    {
        m_Layout = new Android_ButtonBase(this, XPixels, YPixels, PixelWidth, PixelHeight);

        // Changing the view tree must happen on the UI thread; the cast requires Parent to be an
        // Android_GroupBoxBase.
        Android_MainEngine.StaticInvokeUI(() =>
        {
            ((Android_GroupBoxBase)Parent).AddView((Android_ButtonBase)m_Layout);
        });
    }
}
