/*
 * Implements ISave for Android and registers it with the Xamarin.Forms DependencyService. ShowPDF
 * hands an existing path to a viewer through a chooser, taking the MIME type from the path's
 * extension. Save writes the stream to a file in the app-specific external files directory,
 * replacing any file of the same name. It then opens that file through a FileProvider content URI
 * on API 24 and later, or below that through a file URI typed as PDF with a chooser. Failures are
 * shown to the user as toasts and are not thrown.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Widget;
using LorveBex.Utils;
using LorveBex.Views;
using Java.IO;
using androidApp = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(GettingStarted.Droid.SaveAndroid))]

namespace GettingStarted.Droid
{
    class SaveAndroid : ISave
    {
        public void ShowPDF(string path)
        {
            try
            {
                var uri = global::Android.Net.Uri.Parse(path);

                // The MIME type comes from the extension: a path ending in report.pdf gives pdf
                // and then application/pdf, and an unknown extension leaves it null.
                string extension = global::Android.Webkit.MimeTypeMap.GetFileExtensionFromUrl(global::Android.Net.Uri.Parse(path).ToString());
                string mimeType = global::Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

                var intent = new Intent(Intent.ActionView);
                intent.SetDataAndType(uri, mimeType);
                intent.AddFlags(ActivityFlags.NewTask);
                androidApp.Context.StartActivity(Intent.CreateChooser(intent, "Choose App"));
            }
            catch (Exception e)
            {
                Toast.MakeText(androidApp.Context, e.Message, ToastLength.Long).Show();
            }
        }

        public async Task Save(string fileName, string contentType, MemoryStream stream)
        {


            // App-specific external storage needs no storage permission.
            var root = androidApp.Context.GetExternalFilesDir("").AbsolutePath;
            var myDir = new global::Java.IO.File(root);
            if (!myDir.Exists())
            {
                myDir.Mkdirs();
            }

            global::Java.IO.File file;
            if ((int)Build.VERSION.SdkInt < 29)
            {
                file = new global::Java.IO.File(myDir, fileName);
            }
            else
            {
                file = new global::Java.IO.File(myDir, fileName);
            }
                
            // An existing file of the same name is removed, so the saved file holds only this
            // stream's bytes.
            if (file.Exists()) file.Delete();
            try
            {
                FileOutputStream outs = new FileOutputStream(file);
                outs.Write(stream.ToArray());

                outs.Flush();
                outs.Close();

            }
            catch (Exception e)
            {
                Toast.MakeText(androidApp.Context, e.Message, ToastLength.Long).Show();
            }

            // A failed write is only toasted, and this check then decides whether anything is
            // opened.
            if (file.Exists())
            {
                try
                {
                    Toast.MakeText(androidApp.Context, "Mohon tunggu...", ToastLength.Long).Show();
                    var path = global::Android.Net.Uri.FromFile(file);
                    // From API 24 a file URI passed to another app throws, so a FileProvider
                    // content URI with read permission granted is used instead.
                    if ((int)Build.VERSION.SdkInt >= 24)
                    {
                        var uriFile = global::Android.Support.V4.Content.FileProvider.GetUriForFile(androidApp.Context, "id.co.m3imobiss.pub.fileprovider", file);

                        var intentView = new Intent(Intent.ActionView);
                        intentView.SetData(uriFile);
                        intentView.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
                        androidApp.Context.StartActivity(intentView);
                    }
                    else
                    {
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetDataAndType(path, "application/pdf");
                        intent = Intent.CreateChooser(intent, "Open File");
                        intent.AddFlags(ActivityFlags.NewTask);
                        androidApp.Context.StartActivity(intent);
                    }
                }
                catch (ActivityNotFoundException )
                {
                    Toast.MakeText(androidApp.Context, "No Application Available to View PDF", ToastLength.Long).Show();
                }
            }
            else
            {
                Toast.MakeText(androidApp.Context, "File Tidak Ditemukan", ToastLength.Long).Show();
            }
        }
    }

}
