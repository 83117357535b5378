/*
 * Three shapes share an integer STATUS and a MESSAGE. One returns a TEMPLATE string, and another
 * nests a DataKartuNama with photo bytes and contact text.
 */
namespace LorveBex.Models
{
    public class ModelDonwloadKartuNama
    {
        public int STATUS { get; set; }
        public string MESSAGE { get; set; }
        public string TEMPLATE { get; set; }
    }

    public class ModelKartuNama
    {
        public int STATUS { get; set; }
        public string MESSAGE { get; set; }
        public DataKartuNama DATA { get; set; }
    }

    public class DataKartuNama
    {
        /// <summary>
        /// Raw bytes, while every other DataKartuNama field is a string.
        /// </summary>
        public byte[] FOTOAGEN { get; set; }
        public string KODEAGEN { get; set; }
        public string NAMAAGEN { get; set; }
        public string LEVELAGEN { get; set; }
        public string TELPAGEN { get; set; }
        public string EMAILAGEN { get; set; }
    }
}
