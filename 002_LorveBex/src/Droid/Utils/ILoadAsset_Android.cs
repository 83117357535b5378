/*
 * Implements ISaveAndLoad on one folder: the Wellario subfolder of the emulated external storage
 * root, or of the app's personal folder when external storage is not emulated. Byte arrays and
 * memory streams are written there and read back by file name. The save overload that takes a
 * content type then opens the saved file in an app the user chooses. Exceptions while writing a
 * stream or reading a file are caught inside the methods.
 */
using
    Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Webkit;
using LorveBex.Droid.Utils;
using LorveBex.Utils;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(ILoadAsset_Android))]
namespace LorveBex.Droid.Utils
{
    /// <summary>
    /// Saves and loads files under a Wellario folder on shared storage when it is emulated, otherwise
    /// in the app's personal folder.
    /// </summary>
    public class ILoadAsset_Android : ISaveAndLoad
    {
        public void SaveText(string filename, byte[] text)
        {
            // Written to the same Wellario folder that Save writes to and LoadText reads from.
            var path = Path.Combine((Android.OS.Environment.IsExternalStorageEmulated == true ? Android.OS.Environment.ExternalStorageDirectory.ToString() : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)) + "/Wellario", filename);
            // Mkdir creates only the last directory level and returns false when that directory
            // already exists. A filename with subfolders, such as "a/b.txt", therefore needs the
            // Wellario folder to exist first.
            new Java.IO.File(Path.GetDirectoryName(path)).Mkdir();
            // WriteAllBytes replaces any existing file of the same name.
            System.IO.File.WriteAllBytes(path, text);
        }
        /// <summary>
        /// Writes the stream to Wellario and then offers a chooser to open it.
        /// </summary>
        public async Task Save(string fileName, string contentType, MemoryStream stream)
        {
            string path1 = null;

            if (Android.OS.Environment.IsExternalStorageEmulated == true)
            {
                path1 = Android.OS.Environment.ExternalStorageDirectory.ToString();
            }
            else
            {
                path1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }

            Java.IO.File myDir = new Java.IO.File(path1 + "/Wellario");
            // The result is ignored because an already existing folder is acceptable.
            myDir.Mkdir();

            Java.IO.File file = new Java.IO.File(myDir, fileName);

            // The old file is removed before writing. If the write then fails, the Exists check
            // below finds nothing and the user sees the toast rather than an old copy.
            if (file.Exists())
            {
                file.Delete();
            }
            try
            {
                Java.IO.FileOutputStream outs = new Java.IO.FileOutputStream(file);
                outs.Write(stream.ToArray());

                outs.Flush();
                outs.Close();
            }
            catch (Exception e)
            {

            }

            if (file.Exists())
            {
                Android.Net.Uri uri = Android.Net.Uri.FromFile(file);
                // The MIME type comes from the file name's extension: "report.pdf" gives "pdf" and
                // then "application/pdf".
                String fileExtension = MimeTypeMap.GetFileExtensionFromUrl(Android.Net.Uri.FromFile(file).ToString());
                String mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension);
                Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
                // NewTask is required because the activity is started from the application context
                // rather than from an activity.
                intent.AddFlags(ActivityFlags.NewTask);

                intent.SetDataAndType(uri, mimeType);
                // A chooser is shown even when only one app could handle the type.
                Android.App.Application.Context.StartActivity(Intent.CreateChooser(intent, "Choose App"));

            }
            else
            {
                Android.Widget.Toast.MakeText(Android.App.Application.Context, "File Tidak Ditemukan", Android.Widget.ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Performs the same write as the overload above, without opening a viewer or showing a
        /// toast. The method has no await, so the work finishes before the task is returned.
        /// </summary>
        public async Task Save(string fileName, MemoryStream stream)
        {
            string path1 = null;

            if (Android.OS.Environment.IsExternalStorageEmulated == true)
            {
                path1 = Android.OS.Environment.ExternalStorageDirectory.ToString();
            }
            else
            {
                path1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            }

            Java.IO.File myDir = new Java.IO.File(path1 + "/Wellario");
            myDir.Mkdir();

            Java.IO.File file = new Java.IO.File(myDir, fileName);

            if (file.Exists())
            {
                file.Delete();
            }
            try
            {
                Java.IO.FileOutputStream outs = new Java.IO.FileOutputStream(file);
                outs.Write(stream.ToArray());

                outs.Flush();
                outs.Close();
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Reads from the same Wellario folder that Save writes to; returns null when the file cannot
        /// be read.
        /// </summary>
        public byte[] LoadText(string filename)
        {
            try
            {
                string path1 = null;

                if (Android.OS.Environment.IsExternalStorageEmulated == true)
                {
                    path1 = Android.OS.Environment.ExternalStorageDirectory.ToString();
                }
                else
                {
                    path1 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }

                // ReadAllBytes throws for a missing file, and the catch turns that into null.
                return System.IO.File.ReadAllBytes(Path.Combine(path1 + "/Wellario", filename));
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
