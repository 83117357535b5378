/*
 * Groups identity, contact and tax-number text fields with a MESSAGE and an integer STATUS. Every
 * text field stays null until it is assigned.
 */
namespace LorveBex.Models
{
    public class BindingGetDataPajak
    {
        public string ALAMAT { get; set; }
        public string GENDER { get; set; }
        public string IDMEMBER { get; set; }
        public string KODEAGEN { get; set; }
        public string MESSAGE { get; set; }
        public string NAMAWAJIBPAJAK { get; set; }
        public string NAMANPWP { get; set; }
        public string NOKTP { get; set; }
        public string NOTELPHP { get; set; }
        public string NPWP { get; set; }
        public string PEKERJAAN { get; set; }
        /// <summary>
        /// Reads 0 when it is never set.
        /// </summary>
        public int STATUS { get; set; }
    }
}
