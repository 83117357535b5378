// Desktop stand-in for MainActivity's ILoadAsset service (002's LoadAsset_Android): the app's assets are read from
// 002_LorveBex/src/Droid/Assets, files are looked for in the personal folder (the data folder).
using System;
using System.IO;
using System.Threading.Tasks;
using LorveBex.Utils;

namespace LorveBex.Host
{
    public class LoadAsset : ILoadAsset
    {
        public async Task<string> LoadTextAsync(string filename)
        {
            using (var sr = new StreamReader(LoadStream(filename), true))
                return await sr.ReadToEndAsync();
        }

        public Task<Stream> LoadStreamAsync(string filename) => Task.FromResult(LoadStream(filename));

        public Stream LoadStream(string filename) => File.OpenRead(Path.Combine(Program.AssetsFolder, filename));

        public bool FileExists(string filename) => File.Exists(CreatePathToFile(filename));

        public string CreatePathToFile(string filename)
            => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
    }
}
