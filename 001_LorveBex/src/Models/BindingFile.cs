/*
 * Pairs a raw byte array with an integer status and a message string.
 */
namespace LorveBex.Models
{
    public class BindingFile
    {
        public byte[] DATA { set; get; }
        public int STATUS { set; get; }
        public string MESSAGE { get; set; }
    }
}
