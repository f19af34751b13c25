// Stand-in for the Android platform (host): layout inflation. LayoutRegistry holds the app's layout resources: the
// ids of its generated class Resource (nested Layout and Id) and the layout XML, read from the app assembly (the
// embedded resource res/layout/<name>.xml) or registered by the host. The inflater builds the views the XML
// names (Android.Widget/Android.Views classes; an unknown container becomes a FrameLayout, an unknown leaf a View)
// with their android:id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Inflate first registers the context's assembly and, only when the id is still unknown, every
    /// other loaded assembly that is not dynamic; it then parses the XML and builds the views top
    /// down, each getting layout params shaped by its parent's kind.
    /// </summary>
    public static class LayoutRegistry
    {
        static readonly Dictionary<int, string> layouts = new Dictionary<int, string>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly HashSet<Assembly> registered = new HashSet<Assembly>();

        public static void RegisterLayout(int layoutId, string xml)
        {
            lock (layouts) layouts[layoutId] = xml;
        }

        public static void RegisterId(string name, int id)
        {
            lock (layouts) ids[name] = id;
        }

        public static void RegisterAssembly(Assembly app)
        {
            lock (layouts)
            {
                if (!registered.Add(app)) return;
            }
            string[] resourceNames = app.GetManifestResourceNames();
            foreach (Type type in app.GetExportedTypes())
            {
                if (type.Name != "Resource") continue;
                foreach (Type kind in type.GetNestedTypes())
                {
                    foreach (FieldInfo field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (field.FieldType != typeof(int)) continue;
                        int value = (int)field.GetValue(null);
                        if (kind.Name == "Id") RegisterId(field.Name, value);
                        if (kind.Name != "Layout") continue;
                        string xml = ReadLayout(app, resourceNames, field.Name.ToLowerInvariant());
                        if (xml != null) RegisterLayout(value, xml);
                    }
                }
            }
        }

        static string ReadLayout(Assembly app, string[] resourceNames, string name)
        {
            foreach (string resourceName in resourceNames)
            {
                if (resourceName.ToLowerInvariant() != "res/layout/" + name + ".xml") continue;
                using (StreamReader reader = new StreamReader(app.GetManifestResourceStream(resourceName)))
                    return reader.ReadToEnd();
            }
            return null;
        }

        internal static string GetLayout(int layoutId)
        {
            string xml;
            lock (layouts) return layouts.TryGetValue(layoutId, out xml) ? xml : null;
        }

        internal static int GetId(string name)
        {
            int id;
            lock (layouts) return ids.TryGetValue(name, out id) ? id : View.NoId;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        // With a root the new views are added to it and the root is returned, else the new view itself.
        public View Inflate(int resource, ViewGroup root)
        {
            LayoutRegistry.RegisterAssembly(Context.GetType().Assembly);
            string xml = LayoutRegistry.GetLayout(resource);
            if (xml == null)
            {
                foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!loaded.IsDynamic) LayoutRegistry.RegisterAssembly(loaded);
                }
                xml = LayoutRegistry.GetLayout(resource);
            }
            // An unknown layout id throws InvalidOperationException here, where Android throws
            // Resources.NotFoundException.
            if (xml == null) throw new InvalidOperationException("Resource ID #0x" + resource.ToString("x") + " is not a known layout");
            View view = Create(XDocument.Parse(xml).Root, root);
            if (root == null) return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement element, ViewGroup parent)
        {
            // An unknown tag falls back to FrameLayout or View here, where Android's inflater
            // throws InflateException.
            Type type = FindViewType(element.Name.LocalName) ?? (element.HasElements ? typeof(FrameLayout) : typeof(View));
            View view = (View)Activator.CreateInstance(type, Context);
            string id = Attribute(element, "id");
            if (id != null && id.Contains("id/")) view.Id = LayoutRegistry.GetId(id.Substring(id.IndexOf('/') + 1));
            int width = Dimension(Attribute(element, "layout_width"));
            int height = Dimension(Attribute(element, "layout_height"));
            if (parent is LinearLayout)
            {
                string weight = Attribute(element, "layout_weight");
                view.LayoutParameters = new LinearLayout.LayoutParams(width, height) { Weight = weight == null ? 0 : float.Parse(weight, CultureInfo.InvariantCulture) };
            }
            else
            {
                // Any parent other than LinearLayout gives FrameLayout params here, where Android
                // has the parent generate its own kind.
                view.LayoutParameters = new FrameLayout.LayoutParams(width, height);
            }
            if (view is TextView && Attribute(element, "text") != null) ((TextView)view).Text = Attribute(element, "text");
            if (view is LinearLayout) ((LinearLayout)view).Orientation = Attribute(element, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            if (view is ViewGroup)
            {
                foreach (XElement child in element.Elements()) ((ViewGroup)view).AddView(Create(child, (ViewGroup)view));
            }
            return view;
        }

        static Type FindViewType(string name)
        {
            foreach (string space in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
            {
                Type type = typeof(View).Assembly.GetType(space + name);
                if (type != null && !type.IsAbstract && typeof(View).IsAssignableFrom(type)) return type;
            }
            return null;
        }

        static string Attribute(XElement element, string name)
        {
            return (string)element.Attribute(XName.Get(name, AndroidNamespace));
        }

        // match_parent/fill_parent, wrap_content, or a number of px, dp/dip or sp.
        int Dimension(string value)
        {
            // A missing layout_width or layout_height gives wrap_content here, where Android's
            // inflater throws.
            if (value == null || value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            Android.Util.DisplayMetrics metrics = Context.Resources.DisplayMetrics;
            int split = value.Length;
            while (split > 0 && char.IsLetter(value[split - 1])) split--;
            float size = float.Parse(value.Substring(0, split), CultureInfo.InvariantCulture);
            string unit = value.Substring(split);
            if (unit == "dp" || unit == "dip") size *= metrics.Density;
            if (unit == "sp") size *= metrics.ScaledDensity;
            return (int)Math.Round(size);
        }
    }
}
