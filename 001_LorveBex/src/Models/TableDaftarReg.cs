/*
 * Holds sixteen document kinds, each as two string fields: a BINARY_ value and a matching _URL
 * value. All thirty-two properties default to null, and no member computes or validates another.
 */
namespace LorveBex.Models
{
    public class TableDaftarReg
    {
        /// <summary>
        /// Each pair is two unrelated properties. Setting one neither fills nor clears its partner,
        /// so any code that reads a document must check both fields.
        /// </summary>
        public string BINARY_KTP { get; set; }
        public string BINARY_KTP_URL { get; set; }
        public string BINARY_PERSETUJUAN { get; set; }
        public string BINARY_PERSETUJUAN_URL { get; set; }
        public string BINARY_KTP_POLIS { get; set; }
        public string BINARY_KTP_POLIS_URL { get; set; }
        public string BINARY_KTP_PENANGGUNG { get; set; }
        public string BINARY_KTP_PENANGGUNG_URL { get; set; }
        public string BINARY_AKTE_LAHIR { get; set; }
        public string BINARY_AKTE_LAHIR_URL { get; set; }
        public string BINARY_KK_TERTANGGUNG { get; set; }
        public string BINARY_KK_TERTANGGUNG_URL { get; set; }
        public string BINARY_TRANSFER_PREMI { get; set; }
        public string BINARY_TRANSFER_PREMI_URL { get; set; }
        /// <summary>
        /// DOKUMEN_LAIN and its _2 to _4 variants are four fixed slots, not a list, so there is no
        /// field for a fifth extra document.
        /// </summary>
        public string BINARY_DOKUMEN_LAIN { get; set; }
        public string BINARY_DOKUMEN_LAIN_URL { get; set; }
        public string BINARY_DOKUMEN_LAIN_2 { get; set; }
        public string BINARY_DOKUMEN_LAIN_2_URL { get; set; }
        public string BINARY_DOKUMEN_LAIN_3 { get; set; }
        public string BINARY_DOKUMEN_LAIN_3_URL { get; set; }
        public string BINARY_DOKUMEN_LAIN_4 { get; set; }
        public string BINARY_DOKUMEN_LAIN_4_URL { get; set; }
        public string BINARY_DOKUMEN_FORM { get; set; }
        public string BINARY_DOKUMEN_FORM_URL { get; set; }
        public string BINARY_NPWP { get; set; }
        public string BINARY_NPWP_URL { get; set; }
        public string BINARY_TABUNGAN { get; set; }
        public string BINARY_TABUNGAN_URL { get; set; }
        public string BINARY_KK_PAJAK { get; set; }
        public string BINARY_KK_PAJAK_URL { get; set; }
        public string BINARY_SK_PAJAK { get; set; }
        public string BINARY_SK_PAJAK_URL { get; set; }
    }
}
