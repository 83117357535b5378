/*
 * Displays a locally saved file in the bundled pdf.js viewer inside the WebView behind
 * CustomWebView. When an element is attached, its Uri becomes a file name in the app's save
 * folder. That file is exposed as a FileProvider content URI and passed to the viewer page as its
 * file query parameter.
 */
using Android.Support.V4.Content;
using Android.Webkit;
using LorveBex.Controls;
using LorveBex.Droid;
using LorveBex.Droid.Utils;
using Java.IO;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Content;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]

namespace LorveBex.Droid.Utils
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                string path1 = null;

                // The root folder is chosen the same way as in the save helpers, so the file is
                // looked up where they wrote it.
                if (Android.OS.Environment.IsExternalStorageEmulated == true)
                {
                    path1 = Android.OS.Environment.ExternalStorageDirectory.ToString();
                }
                else
                {
                    path1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }

                // Uses the same Wellario folder that the save helpers write to.
                File myDir = new File(path1 + "/Wellario/");

                var element = Element as CustomWebView;

                // The viewer is a script page opened from a file URL, so it needs JavaScript and
                // file-URL access to load the document.
                Control.Settings.JavaScriptEnabled = true;
                Control.Settings.AllowFileAccessFromFileURLs = true;
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
                // Use this setting to allow the use of pinch to zoom        
                Control.Settings.BuiltInZoomControls = true;
                // Encoding turns the Uri into one flat file name: "docs/a b.pdf" becomes
                // "docs%2Fa+b.pdf".
                File file = new File(myDir, WebUtility.UrlEncode(element.Uri));
                Android.Net.Uri QrUri = FileProvider.GetUriForFile(Android.App.Application.Context, "id.co.m3imobiss.pub.fileprovider", file);
                Control.LoadUrl("file:///android_asset/pdfjs/web/viewer.html?file=" + QrUri);
                
            }
        }

    }
}
