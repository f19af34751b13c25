// Stand-in for the Android platform (host): Android.Views. Views keep their state (id, visibility, layout params,
// position, padding, background, tag, children); there is no drawing. Sizes come from the layout params (a
// match_parent size is the parent's, the window's decor view has the display's size, a wrap_content height is
// the content's). The host feeds input through DispatchTouchEvent / PerformClick and Activity.DispatchKeyEvent.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        ViewTreeObserver observer;
        internal bool IsWindowDecor;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public bool Pressed { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public TouchDelegate TouchDelegate { get; set; }
        public SystemUiFlags SystemUiVisibility { get; set; }
        public Drawable Background { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public float GetX() { return Left + TranslationX; }
        public float GetY() { return Top + TranslationY; }
        public void SetX(float x) { TranslationX = x - Left; }
        public void SetY(float y) { TranslationY = y - Top; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetPaddingRelative(int start, int top, int end, int bottom)
        {
            // Start and end always become left and right here, whereas Android swaps them when the
            // layout direction is right to left.
            SetPadding(start, top, end, bottom);
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        // Nothing is drawn, so there is no drawable state to refresh.
        public void RefreshDrawableState()
        {
        }

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent != null) view = view.Parent;
                return view;
            }
        }

        // Visible, with every ancestor visible, up to a window.
        public bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.Parent)
                {
                    if (view.Visibility != ViewStates.Visible) return false;
                    if (view.IsWindowDecor) return true;
                }
                return false;
            }
        }

        public int Width
        {
            get { return Size(LayoutParameters == null ? ViewGroup.LayoutParams.WrapContent : LayoutParameters.Width, true); }
        }

        public int Height
        {
            get { return Size(LayoutParameters == null ? ViewGroup.LayoutParams.WrapContent : LayoutParameters.Height, false); }
        }

        int Size(int spec, bool horizontal)
        {
            if (IsWindowDecor)
            {
                Android.Util.DisplayMetrics metrics = Context.Resources.DisplayMetrics;
                return horizontal ? metrics.WidthPixels : metrics.HeightPixels;
            }
            if (spec >= 0) return spec;
            if (spec == ViewGroup.LayoutParams.MatchParent && Parent != null) return horizontal ? Parent.Width : Parent.Height;
            // A wrap_content width is always 0 in this stub, where Android measures the content; a
            // wrap_content height comes from ContentHeight rather than from a measure pass.
            return horizontal ? 0 : ContentHeight();
        }

        // Height of the content with padding, and the height a parent that wraps its content gives this view.
        internal virtual int ContentHeight()
        {
            return PaddingTop + PaddingBottom;
        }

        internal int WrappedHeight()
        {
            return LayoutParameters != null && LayoutParameters.Height >= 0 ? LayoutParameters.Height : ContentHeight();
        }

        public ViewTreeObserver ViewTreeObserver
        {
            get
            {
                // One observer is kept on the root the view has at the time of the call, so
                // listeners added while a view is detached stay on that root's observer after it
                // joins a window; Android merges a detached view's observer into the window's on
                // attach.
                View root = RootView;
                lock (root) return root.observer ?? (root.observer = new ViewTreeObserver());
            }
        }

        // The window covers the whole display.
        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            Android.Util.DisplayMetrics metrics = Context.Resources.DisplayMetrics;
            outRect.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler Click;

        public bool PerformClick()
        {
            EventHandler handler = Click;
            if (handler == null) return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        // A Touch handler gets the event first; unless it leaves Handled false, OnTouchEvent does not see it.
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            EventHandler<TouchEventArgs> handler = Touch;
            if (handler != null)
            {
                TouchEventArgs args = new TouchEventArgs(true, e);
                handler(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public abstract class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        internal List<View> Children()
        {
            lock (children) return new List<View>(children);
        }

        public int ChildCount
        {
            get { lock (children) return children.Count; }
        }

        public View GetChildAt(int index)
        {
            lock (children) return index >= 0 && index < children.Count ? children[index] : null;
        }

        public virtual void AddView(View child)
        {
            // This stub throws InvalidOperationException, while Android throws
            // Java.Lang.IllegalStateException, so a catch of the Java type does not match here.
            if (child.Parent != null) throw new InvalidOperationException("The specified child already has a parent.");
            lock (children) children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            bool removed;
            lock (children) removed = children.Remove(view);
            if (removed) view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (View child in Children()) RemoveView(child);
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (View child in Children())
            {
                View found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        internal override int ContentHeight()
        {
            int height = 0;
            foreach (View child in Children())
            {
                if (child.Visibility != ViewStates.Gone) height = Math.Max(height, child.WrappedHeight());
            }
            return height + PaddingTop + PaddingBottom;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new List<IOnGlobalLayoutListener>();

        internal ViewTreeObserver()
        {
        }

        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            lock (globalLayoutListeners) globalLayoutListeners.Add(listener);
        }

        /// <summary>
        /// No layout pass in these views calls this, unlike Android, which dispatches after each
        /// layout, so listeners run only when this method is called.
        /// </summary>
        public void DispatchOnGlobalLayout()
        {
            List<IOnGlobalLayoutListener> listeners;
            lock (globalLayoutListeners) listeners = new List<IOnGlobalLayoutListener>(globalLayoutListeners);
            foreach (IOnGlobalLayoutListener listener in listeners) listener.OnGlobalLayout();
        }
    }

    public class Window : Java.Lang.Object
    {
        internal readonly Android.Widget.FrameLayout Decor;

        internal Window(Context context)
        {
            Decor = new Android.Widget.FrameLayout(context);
            Decor.IsWindowDecor = true;
        }

        public View DecorView
        {
            get { return Decor; }
        }
    }

    public class TouchDelegate : Java.Lang.Object
    {
        public TouchDelegate(Rect bounds, View delegateView)
        {
            Bounds = bounds;
            DelegateView = delegateView;
        }

        public Rect Bounds { get; }
        public View DelegateView { get; }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        float x;
        float y;

        MotionEvent()
        {
        }

        // The host's touch: x and y are both the screen and the view position.
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            // metaState is dropped in this stub, while Android keeps it on the event.
            return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };
        }

        // A copy that stays valid after the host is done with the original.
        public static MotionEvent Obtain(MotionEvent other)
        {
            return Obtain(other.DownTime, other.EventTime, other.Action, other.x, other.y, 0);
        }

        // Hands a copy back; here the garbage collector takes it.
        public void Recycle()
        {
        }

        public MotionEventActions Action { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public float RawX { get { return x; } }
        public float RawY { get { return y; } }
        public float GetX() { return x; }
        public float GetY() { return y; }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }

        // The character of the key on an unshifted keyboard, 0 for keys without one.
        public int UnicodeChar
        {
            get
            {
                if (KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9) return '0' + (KeyCode - Keycode.Num0);
                if (KeyCode >= Keycode.A && KeyCode <= Keycode.Z) return 'a' + (KeyCode - Keycode.A);
                switch (KeyCode)
                {
                    case Keycode.Space: return ' ';
                    case Keycode.Comma: return ',';
                    case Keycode.Period: return '.';
                    case Keycode.Minus: return '-';
                    case Keycode.RightBracket: return ']';
                    case Keycode.Enter: return '\n';
                    default: return 0;
                }
            }
        }
    }

    public enum KeyEventActions { Down = 0, Up = 1 }

    public enum Keycode
    {
        Unknown = 0, Back = 4,
        Num0 = 7, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,
        DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22,
        A = 29, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Comma = 55, Period = 56, ShiftLeft = 59, ShiftRight = 60, Space = 62, Enter = 66, Del = 67, Minus = 69,
        RightBracket = 72, ForwardDel = 112
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, HideNavigation = 0x2, Fullscreen = 0x4, ImmersiveSticky = 0x1000 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, CenterHorizontal = 0x1, Left = 0x3, Right = 0x5, ClipHorizontal = 0x8, CenterVertical = 0x10,
        Center = 0x11, ClipVertical = 0x80
    }
}
