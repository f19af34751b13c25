// Stand-in for the Android platform (host): Android.Widget and Android.Webkit. Widgets keep their state; a ListView
// asks its adapter for one row view per item (reusing the row's previous view) and finds rows by position from
// the rows' heights; a WebView records the page it was told to load.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        internal override int ContentHeight()
        {
            if (Orientation == Orientation.Horizontal) return base.ContentHeight();
            int height = PaddingTop + PaddingBottom;
            foreach (View child in Children())
            {
                if (child.Visibility != ViewStates.Gone) height += child.WrappedHeight();
            }
            return height;
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public float Weight { get; set; }
        }
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context)
        {
            TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, context.Resources.DisplayMetrics);
        }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }

        public GravityFlags Gravity { get; set; }
        public Typeface Typeface { get; set; } = Typeface.Default;
        public float TextSize { get; private set; }
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        public float TextScaleX { get; set; } = 1;
        public bool IsAllCaps { get; private set; }
        public bool IncludeFontPadding { get; private set; } = true;
        public int MinWidth { get; private set; }
        public int MaxWidth { get; private set; } = int.MaxValue;
        public int MinHeight { get; private set; }
        public int MaxHeight { get; private set; } = int.MaxValue;

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf == null ? null : Typeface.Create(tf, style);
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
        }

        public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); }
        public void SetAllCaps(bool allCaps) { IsAllCaps = allCaps; }
        public void SetIncludeFontPadding(bool includepad) { IncludeFontPadding = includepad; }
        public void SetWidth(int pixels) { MinWidth = MaxWidth = pixels; }
        public void SetHeight(int pixels) { MinHeight = MaxHeight = pixels; }

        // One line of text.
        internal override int ContentHeight()
        {
            // Android measures each wrapped line from the font's metrics; here the height is 1.2
            // times TextSize, so a TextSize of 20 gives 24 pixels plus padding, kept within
            // MinHeight and MaxHeight.
            return Math.Min(MaxHeight, Math.Max(MinHeight, (int)Math.Ceiling(TextSize * 1.2f) + PaddingTop + PaddingBottom));
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ListView : ViewGroup
    {
        readonly object rowsLock = new object();
        BaseAdapter adapter;

        public ListView(Context context) : base(context)
        {
        }

        public int FirstVisiblePosition { get; private set; }

        public BaseAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null) adapter.Changed -= LayoutChildren;
                adapter = value;
                if (adapter != null) adapter.Changed += LayoutChildren;
                FirstVisiblePosition = 0;
                LayoutChildren();
            }
        }

        void LayoutChildren()
        {
            lock (rowsLock)
            {
                List<View> previous = Children();
                RemoveAllViews();
                if (adapter == null) return;
                int count = adapter.Count;
                for (int position = 0; position < count; position++)
                {
                    // Every item gets a row view, not only the visible ones as in Android, and
                    // convertView is the view last used at the same position rather than any
                    // recycled row.
                    AddView(adapter.GetView(position, position < previous.Count ? previous[position] : null, this));
                }
                FirstVisiblePosition = Math.Max(0, Math.Min(FirstVisiblePosition, count - 1));
            }
        }

        public void SetSelection(int position)
        {
            FirstVisiblePosition = Math.Max(0, Math.Min(position, ChildCount - 1));
        }

        // Scrolls as little as needed to show the row.
        public void SmoothScrollToPosition(int position)
        {
            // The scroll happens at once here, where Android animates it over time.
            if (position < FirstVisiblePosition) FirstVisiblePosition = Math.Max(0, position);
            while (FirstVisiblePosition < position && RowsHeight(FirstVisiblePosition, position) > Height) FirstVisiblePosition++;
        }

        int RowsHeight(int first, int last)
        {
            int height = 0;
            for (int position = first; position <= last && position < ChildCount; position++) height += GetChildAt(position).WrappedHeight();
            return height;
        }

        // The row under a point of this view, or -1.
        public int PointToPosition(int x, int y)
        {
            if (x < 0 || x >= Width) return -1;
            int top = 0;
            for (int position = FirstVisiblePosition; position < ChildCount; position++)
            {
                int height = GetChildAt(position).WrappedHeight();
                if (y >= top && y < top + height) return position;
                top += height;
            }
            return -1;
        }
    }
}

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
        }

        // Loads Url again; nothing is shown here, so there is nothing to refresh.
        public void Reload()
        {
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        bool supportZoom = true;

        internal WebSettings()
        {
        }

        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public string DefaultTextEncodingName { get; set; } = "UTF-8";

        public void SetSupportZoom(bool support) { supportZoom = support; }
        public bool SupportZoom() { return supportZoom; }
    }
}
