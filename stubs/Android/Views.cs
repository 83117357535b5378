// Stand-in for Mono.Android's views and graphics (Android.Views, Android.Widget, Android.Graphics, Android.Text) and
// Xamarin.Forms.Platform.Android's renderers, as 002's renderers call them. A plain stand-in: the stand-in device draws
// no renderers and shows the Forms views themselves (see stubs/Device), so these base classes draw nothing; they are
// here so that 002's renderers compile and stay joined to their views through [ExportRenderer] (Forms.Init registers them).
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Stubs.Device;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View() { }

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Drawable Background { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public bool Enabled { get; set; } = true;

        public event EventHandler Click;

        /// <summary>
        /// Always returns true and moves no focus; on Android it returns whether the view actually
        /// took focus.
        /// </summary>
        public bool RequestFocus() => true;

        public void SetPadding(int left, int top, int right, int bottom) { }

        public void SetWillNotDraw(bool willNotDraw) { }

        public void Invalidate() { }

        /// <summary>
        /// Leaves outRect unchanged; Android fills it with the view's drawing bounds.
        /// </summary>
        public void GetDrawingRect(Rect outRect) { }

        public virtual void Draw(Canvas canvas) { }

        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }

        public class KeyEventArgs : EventArgs
        {
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup() { }

        public ViewGroup(Context context) : base(context) { }

        /// <summary>
        /// The child is dropped; Android adds it to the group's children.
        /// </summary>
        public void AddView(View child) { }

        public class LayoutParams
        {
            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper(Context context, int themeResId) { }
    }

    public enum Keycode { Enter = 66 }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { ImplicitOnly = 1 }

    public class InputMethodManager
    {
        /// <summary>
        /// Returns true and shows no keyboard; Android returns whether the request was accepted.
        /// </summary>
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags) => true;

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public string Hint { get; set; }
        public float TextSize { get; set; }
        public Typeface Typeface { get; set; }
        public Android.Text.InputTypes InputType { get; set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public void SetTextColor(Color color) { }

        public void SetHintTextColor(Color color) { }

        public void SetWidth(int pixels) { }

        public void SetAllCaps(bool allCaps) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CheckBox : TextView
    {
        public CheckBox(Context context) : base(context) { }

        public bool Checked { get; set; }

        public event EventHandler CheckedChange;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context) { }
    }
}

namespace Android.Webkit
{
    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool BuiltInZoomControls { get; set; }
    }

    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        public void LoadUrl(string url) { }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, NumberFlagDecimal = 8192, TextVariationWebPassword = 224, TextFlagMultiLine = 131072 }

    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }

        public byte R, G, B, A;
    }

    public class Typeface
    {
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }

    public class Rect
    {
        /// <summary>
        /// Always 0; Android returns right minus left.
        /// </summary>
        public int Width() => 0;
    }

    public class RectF
    {
        public RectF(Rect r) { }
    }

    public class Paint
    {
        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
    }

    public class Canvas
    {
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    /// <summary>Xamarin.Forms.Platform.Android's Forms: Init on the stand-in device, and the context it was given.</summary>
    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>As on a phone: the activity becomes the context; the renderers ([ExportRenderer]) and the platform
        /// services ([assembly: Dependency]) of the loaded assemblies are registered.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Xamarin.Forms.Internals.Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using global::Android.Content;

    /// <summary>An activity showing a Forms Application: on the stand-in device the Application runs on its UI loop.</summary>
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application) => StandInDevice.Current.Load(application);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        /// <summary>
        /// OldElement and NewElement are never set and stay null; in Xamarin.Forms they carry the
        /// element being replaced and the one being attached.
        /// </summary>
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
            => new global::Android.Graphics.Color((int)(self.R * 255), (int)(self.G * 255), (int)(self.B * 255), (int)(self.A * 255));
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup where TElement : VisualElement
    {
        public VisualElementRenderer() { }

        public VisualElementRenderer(Context context) : base(context) { }

        /// <summary>
        /// Never set, so Element is always null; in Xamarin.Forms it is the element the renderer is
        /// attached to.
        /// </summary>
        public TElement Element { get; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer() { }

        public ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button> { }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText> { }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView> { }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView> { }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }
    }

    public class PageRenderer : VisualElementRenderer<Page> { }

    public class BoxRenderer : VisualElementRenderer<BoxView> { }
}
