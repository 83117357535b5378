/*
 * Two strings, TOKEN and FOTO, both null until assigned.
 */
namespace LorveBex.Models
{
    public class UploadFotoKartuNama
    {
        public string TOKEN { set; get; }
        public string FOTO { set; get; }
    }
}
