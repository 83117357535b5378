// Desktop stand-in for MainActivity's ISave service (the Android head's; 002 holds no implementation of it): a file is
// saved to the data folder and opened (the device prints its path); ShowPDF opens the link (the device prints the URL).
using System.IO;
using System.Threading.Tasks;
using LorveBex.Utils;
using Stubs.Device;

namespace LorveBex.Host
{
    public class Save : ISave
    {
        public void ShowPDF(string path) => DeviceOutput.OpenedUri(path);

        async Task ISave.Save(string filename, string contentType, MemoryStream stream)
        {
            var folder = Path.Combine(Program.DataFolder, "files");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, Path.GetFileName(filename));
            await File.WriteAllBytesAsync(path, stream.ToArray());
            DeviceOutput.OpenedFile(path);
        }
    }
}
