// Stand-in for Mono.Android's Android.Views, Android.Webkit and Android.Widget: native views keep the values set on
// them and draw nothing; a toast is handed to the host.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private IOnTouchListener _touchListener;

        public View() { }
        public View(Content.Context context) { Context = context; }

        public Content.Context Context { get; }
        public IViewParent Parent { get; set; }
        public Drawable Background { get; set; }
        /// <summary>
        /// Starts as match-parent width and wrap-content height in this stub, while a real view has
        /// null layout parameters until they are set or it is added to a parent.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(-1, -2);
        public bool IsFocused { get; set; }
        public int Right { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool VerticalScrollBarEnabled { get; set; }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public void SetBackgroundDrawable(Drawable d) => Background = d;
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;
        public virtual void Draw(Canvas canvas) { }

        public bool DispatchTouch(MotionEvent e)
        {
            if (_touchListener?.OnTouch(this, e) == true) return true;
            var args = new TouchEventArgs(e);
            Touch?.Invoke(this, args);
            return args.Handled;
        }

        public void SetFocus(bool focused)
        {
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }

        protected void RaiseLayoutChange() => LayoutChange?.Invoke(this, new LayoutChangeEventArgs());

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(MotionEvent e) { Event = e; }
            public MotionEvent Event { get; }
            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }

        public class LayoutChangeEventArgs : EventArgs
        {
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }

    public interface IViewParent { }

    public class ViewGroup : View, IViewParent
    {
        public ViewGroup() { }
        public ViewGroup(Content.Context context) : base(context) { }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(LayoutParams source) : base(source.Width, source.Height) { }
            public int LeftMargin, TopMargin, RightMargin, BottomMargin;
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public class MotionEvent : Java.Lang.Object
    {
        private readonly (float X, float Y)[] _pointers;

        public MotionEvent(MotionEventActions action, float rawX, params (float X, float Y)[] pointers)
        {
            Action = action;
            RawX = rawX;
            _pointers = pointers;
        }

        public MotionEventActions Action { get; }
        public float RawX { get; }
        public int PointerCount => _pointers.Length;
        public float GetX() => _pointers.Length > 0 ? _pointers[0].X : 0;

        public void GetPointerCoords(int pointerIndex, PointerCoords outPointerCoords)
        {
            outPointerCoords.X = _pointers[pointerIndex].X;
            outPointerCoords.Y = _pointers[pointerIndex].Y;
        }

        public class PointerCoords : Java.Lang.Object
        {
            public float X { get; set; }
            public float Y { get; set; }
        }
    }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 0x80 }

    [Flags]
    public enum SoftInput { AdjustResize = 0x10, AdjustPan = 0x20 }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(-1, -1) { }
        public WindowManagerFlags Flags { get; set; }
        public SoftInput SoftInputMode { get; set; }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        public void SetSoftInputMode(SoftInput mode) => Attributes.SoftInputMode = mode;
        public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Attributes.Flags &= ~flags;
    }

    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; set; }
    }

    public interface IWindowManager : Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ImeAction { Unspecified = 0, Done = 6 }

    [Flags]
    public enum ImeFlags { NoExtractUi = 0x10000000 }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["htm"] = "text/html", ["xml"] = "text/xml",
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["csv"] = "text/csv",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["zip"] = "application/zip",
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>
        /// Only the fifteen extensions in the table give a type, with case ignored; any other
        /// extension, or null, gives null, while the platform's map knows many more.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension) => extension != null && Types.TryGetValue(extension, out var type) ? type : null;

        public string GetExtensionFromMimeType(string mimeType)
        {
            foreach (var pair in Types)
            {
                if (pair.Value == mimeType) return pair.Key;
            }
            return null;
        }

        public static string GetFileExtensionFromUrl(string url)
        {
            // A null url throws here, while the platform returns an empty string; the stub also
            // skips the platform's check on file-name characters, so "a/b c.pdf?x=1" gives "pdf".
            var name = url.Split('?', '#')[0];
            name = name.Substring(name.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            return dot < 0 ? string.Empty : name.Substring(dot + 1);
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();
        /// <summary>
        /// Removes nothing in this stub, unlike the platform's method, which deletes every stored
        /// cookie.
        /// </summary>
        public void RemoveAllCookie() { }
    }

    public enum CacheModes { Default = -1, NoCache = 2 }

    public class WebSettings : Java.Lang.Object
    {
        public bool AllowContentAccess { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public CacheModes CacheMode { get; set; }
        public void SetSupportZoom(bool support) { }
        public void SetAppCacheEnabled(bool flag) { }
        public void SetLayoutAlgorithm(LayoutAlgorithm l) { }

        public sealed class LayoutAlgorithm : Java.Lang.Object
        {
            public static LayoutAlgorithm Normal { get; } = new LayoutAlgorithm();
        }
    }

    public class WebView : Views.ViewGroup
    {
        public WebView(Content.Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public void ClearCache(bool includeDiskFiles) { }
        public void SetInitialScale(int scaleInPercent) { }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        private readonly string _text;
        private Toast(string text) { _text = text; }

        /// <summary>
        /// Ignores the context and the duration; Show records the text in Phone.Toasts and the log
        /// instead of showing it on screen.
        /// </summary>
        public static Toast MakeText(Content.Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            Phone.Toasts.Add(_text);
            Phone.Log("toast " + _text);
        }
    }

    public class TextView : Views.View
    {
        private string _text = string.Empty;
        private readonly Drawable[] _compoundDrawables = new Drawable[4];

        public TextView(Content.Context context) : base(context) { }

        public string Text
        {
            get => _text;
            set
            {
                _text = value ?? string.Empty;
                TextChanged?.Invoke(this, new global::Android.Text.TextChangedEventArgs());
            }
        }

        public string Hint { get; set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public global::Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public float TextSize { get; set; } = 14;
        public int SelectionStart { get; set; }
        public int SelectionEnd { get; set; }
        /// <summary>
        /// Counts the text split at newlines, so an empty text gives 1, while a real TextView
        /// counts wrapped lines after layout and gives 0 before it.
        /// </summary>
        public int LineCount => _text.Split('\n').Length;
        /// <summary>
        /// Derived from the text size alone, with no font metrics or line spacing: 14 gives 16.8,
        /// rounded up to 17.
        /// </summary>
        public int LineHeight => (int)Math.Ceiling(TextSize * 1.2);
        public float LineSpacingExtra { get; set; }
        public float LineSpacingMultiplier { get; set; } = 1;
        public int CompoundDrawablePadding { get; set; }
        public global::Android.Text.Method.IKeyListener KeyListener { get; set; }
        public Views.InputMethods.ImeAction ImeOptions { get; set; }
        public global::Android.Text.InputTypes InputType { get; set; } = global::Android.Text.InputTypes.ClassText;
        public Color TextColor { get; private set; }
        public Color HintTextColor { get; private set; }
        public IList<global::Android.Text.IInputFilter> Filters { get; private set; } = new global::Android.Text.IInputFilter[0];

        public event EventHandler<global::Android.Text.TextChangedEventArgs> TextChanged;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetTextColor(Color color) => TextColor = color;
        public void SetHintTextColor(Color color) => HintTextColor = color;
        /// <summary>
        /// Ignores the unit and stores the size as given, while the platform converts it to pixels,
        /// so TextSize reads back the unconverted value here.
        /// </summary>
        public void SetTextSize(Util.ComplexUnitType unit, float size) => TextSize = size;
        public void SetMinHeight(int minPixels) { }
        public void SetMaxHeight(int maxPixels) { }
        public void SetHeight(int pixels) { Height = pixels; RaiseLayoutChange(); }
        public void SetFilters(global::Android.Text.IInputFilter[] filters) => Filters = filters;
        public Drawable[] GetCompoundDrawables() => (Drawable[])_compoundDrawables.Clone();

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom)
        {
            int[] ids = { start, top, end, bottom };
            for (var i = 0; i < 4; i++)
            {
                // Any nonzero resource id gets a blank Drawable without loading the resource; zero
                // leaves the slot null, as it does on the platform.
                _compoundDrawables[i] = ids[i] == 0 ? null : new Drawable();
            }
        }
    }

    public class EditText : TextView
    {
        public EditText(Content.Context context) : base(context) { }

        public void SelectAll()
        {
            SelectionStart = 0;
            SelectionEnd = Text.Length;
        }
    }

    public class CompoundButton : Views.View
    {
        private bool _checked;

        public CompoundButton(Content.Context context) : base(context) { }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }
}
