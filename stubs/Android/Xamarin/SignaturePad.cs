// Stand-in for Xamarin.Controls.SignaturePad on the Android host: a view with its caption, prompt, line and clear
// label that records the strokes of the touches it gets and draws them into a Bitmap in GetImage.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Xamarin.Controls
{
    public class SignaturePadView : FrameLayout
    {
        readonly List<List<System.Drawing.PointF>> strokes = new List<List<System.Drawing.PointF>>();

        public SignaturePadView(Context context) : base(context)
        {
            Caption = new TextView(context);
            SignaturePrompt = new TextView(context);
            SignatureLine = new View(context);
            ClearLabel = new TextView(context);
            AddView(Caption);
            AddView(SignaturePrompt);
            AddView(SignatureLine);
            AddView(ClearLabel);
        }

        public TextView Caption { get; }
        public TextView SignaturePrompt { get; }
        public View SignatureLine { get; }
        public TextView ClearLabel { get; }
        public Color StrokeColor { get; set; } = Color.Black;
        public Color BackgroundColor { get; set; } = Color.White;

        public string ClearLabelText
        {
            get { return ClearLabel.Text; }
            set { ClearLabel.Text = value; }
        }

        public bool IsBlank
        {
            get { lock (strokes) return strokes.Count == 0; }
        }

        public void Clear()
        {
            lock (strokes) strokes.Clear();
        }

        // Down starts a stroke, every further point extends it.
        public override bool OnTouchEvent(MotionEvent e)
        {
            lock (strokes)
            {
                if (e.Action == MotionEventActions.Down || strokes.Count == 0) strokes.Add(new List<System.Drawing.PointF>());
                strokes[strokes.Count - 1].Add(new System.Drawing.PointF(e.GetX(), e.GetY()));
            }
            return true;
        }

        // The strokes on the fill colour, at the view's size or cut to the strokes' bounds; null while blank.
        public Bitmap GetImage(Color strokeColor, Color fillColor, bool shouldCrop, bool keepAspectRatio)
        {
            lock (strokes)
            {
                if (strokes.Count == 0) return null;
                int left = 0, top = 0, right = Math.Max(1, Width), bottom = Math.Max(1, Height);
                if (shouldCrop)
                {
                    left = top = int.MaxValue;
                    right = bottom = int.MinValue;
                    foreach (List<System.Drawing.PointF> stroke in strokes)
                    {
                        foreach (System.Drawing.PointF point in stroke)
                        {
                            left = Math.Min(left, (int)point.X);
                            top = Math.Min(top, (int)point.Y);
                            right = Math.Max(right, (int)point.X + 1);
                            bottom = Math.Max(bottom, (int)point.Y + 1);
                        }
                    }
                }
                Bitmap image = Bitmap.CreateBitmap(right - left, bottom - top, Bitmap.Config.Argb8888);
                image.EraseColor(fillColor.ToArgb());
                foreach (List<System.Drawing.PointF> stroke in strokes)
                {
                    for (int i = 0; i < stroke.Count; i++)
                    {
                        System.Drawing.PointF from = stroke[Math.Max(0, i - 1)];
                        // Strokes become straight one-pixel segments between recorded points,
                        // while the library draws smoothed paths at its stroke width.
                        DrawLine(image, (int)from.X - left, (int)from.Y - top, (int)stroke[i].X - left, (int)stroke[i].Y - top, strokeColor.ToArgb());
                    }
                }
                return image;
            }
        }

        static void DrawLine(Bitmap image, int x0, int y0, int x1, int y1, int color)
        {
            int steps = Math.Max(Math.Abs(x1 - x0), Math.Abs(y1 - y0));
            for (int step = 0; step <= steps; step++)
            {
                int x = steps == 0 ? x0 : x0 + (x1 - x0) * step / steps;
                int y = steps == 0 ? y0 : y0 + (y1 - y0) * step / steps;
                if (x >= 0 && y >= 0 && x < image.Width && y < image.Height) image.SetPixel(x, y, color);
            }
        }
    }
}
