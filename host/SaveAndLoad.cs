// Desktop stand-in for MainActivity's ISaveAndLoad service (002's ILoadAsset_Android): files go to the data folder's
// Wellario folder (SaveText to the data folder itself); a saved file the user would open is printed by the device.
using System;
using System.IO;
using System.Threading.Tasks;
using LorveBex.Utils;
using Stubs.Device;

namespace LorveBex.Host
{
    public class SaveAndLoad : ISaveAndLoad
    {
        static string Folder
        {
            get
            {
                var folder = Path.Combine(Program.DataFolder, "Wellario");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public void SaveText(string filename, byte[] text)
            => File.WriteAllBytes(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename), text);

        public async Task Save(string fileName, string contentType, MemoryStream stream)
        {
            var path = Path.Combine(Folder, fileName);
            await File.WriteAllBytesAsync(path, stream.ToArray());
            DeviceOutput.OpenedFile(path);
        }

        public async Task Save(string fileName, MemoryStream stream)
            => await File.WriteAllBytesAsync(Path.Combine(Folder, fileName), stream.ToArray());

        public byte[] LoadText(string filename)
        {
            try { return File.ReadAllBytes(Path.Combine(Folder, filename)); }
            catch (Exception) { return null; }
        }
    }
}
