/*
 * Reads bundled Android assets by name through the AssetManager. FileExists and CreatePathToFile
 * look in the app's personal folder instead, so an asset name and a saved file name resolve to
 * different places.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using LorveBex.Utils;

[assembly: Xamarin.Forms.Dependency(typeof(LorveBex.Droid.Utils.LoadAsset_Android))]

namespace LorveBex.Droid.Utils
{
    public class LoadAsset_Android : ILoadAsset
    {
        public async Task<string> LoadTextAsync(string filename)
        {
            // With detectEncoding set to true, a byte-order mark picks the encoding. Disposing the
            // reader also closes the asset stream.
            using (StreamReader sr = new StreamReader(Xamarin.Forms.Forms.Context.Assets.Open(filename), true))
                return await sr.ReadToEndAsync();
        }

        /// <summary>
        /// The returned stream is open, and the caller must dispose it.
        /// </summary>
        public async Task<Stream> LoadStreamAsync(string filename)
        {

            return Xamarin.Forms.Forms.Context.Assets.Open(filename);

        }
		public Stream LoadStream(string filename)
		{
			return Xamarin.Forms.Forms.Context.Assets.Open(filename);
		}

		public  bool FileExists(string filename)
        {
           

            string fileCombine = CreatePathToFile(filename);
            return File.Exists(fileCombine);

            

        }

       public string CreatePathToFile(string filename)
        {
            string docsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string pathCombine = System.IO.Path.Combine(docsPath, filename);

            return pathCombine;

        }
    }
}
