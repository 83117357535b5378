/*
 * Holds one autodebet option: unique_key, jenis_autodebet, deskripsi and an integer active flag.
 */
namespace LorveBex.Models
{
    public class Autodebet
    {
        public string unique_key { get; set; }
        public string jenis_autodebet { get; set; }
        public string deskripsi { get; set; }
        public int active { get; set; }
    }
}
