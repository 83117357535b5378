using Android.Content;
using Android.Net;
using Android.Widget;
using LorveBex.Utils;
using System;
using Xamarin.Forms;

[assembly: Dependency(typeof(LorveBex.Droid.Utils.IOpenAttachment))]
namespace LorveBex.Droid.Utils
{
    /// <summary>
    /// Opens a saved file as a PDF in any app that handles that type.
    /// </summary>
    public class IOpenAttachment
    {
        public void OpenAttachment(string filename)
        {
            // filename is expected to be an absolute path; the prefix turns it into a file URI. From API 24 a file URI
            // may not be handed to another app, so the file goes through the app's FileProvider, as in SaveAndroid.
            var uri = (int)Android.OS.Build.VERSION.SdkInt >= 24
                ? Android.Support.V4.Content.FileProvider.GetUriForFile(Xamarin.Forms.Forms.Context, "id.co.m3imobiss.pub.fileprovider", new Java.IO.File(filename))
                : Android.Net.Uri.Parse("file:///" + filename);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(uri, "application/pdf");

                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);

                // StartActivity throws when no installed app handles PDFs, which is shown as a
                // short toast.
                try { Xamarin.Forms.Forms.Context.StartActivity(intent); }
                catch (System.Exception)
                {
                    Toast.MakeText(Xamarin.Forms.Forms.Context, "No Application Available to View PDF", ToastLength.Short).Show();
                }
        }


    }
}
