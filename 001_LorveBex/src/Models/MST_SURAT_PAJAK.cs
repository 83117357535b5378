/*
 * A record made only of text. Every member, including TGL_SUBMIT and RECNUM, is a string, so dates
 * and numbers arrive unparsed and default to null.
 */
namespace LorveBex.Models
{
    public class MST_SURAT_PAJAK
    {
        public string ALAMAT { get; set; }

        /// <summary>
        /// The FOTO fields are plain strings; nothing here fixes whether they hold a path or
        /// encoded content.
        /// </summary>
        public string FOTOKK { get; set; }

        public string FOTOKTP { get; set; }

        public string FOTONPWP { get; set; }

        public string FOTOSURATKETERANGAN { get; set; }

        public string HP { get; set; }

        public string ID_MEMBER { get; set; }

        public string JENIS_KELAMIN { get; set; }

        public string KODE_AGEN { get; set; }

        public string NAMA_WAJIB_PAJAK { get; set; }

        public string NO_KTP { get; set; }

        public string NPWP { get; set; }

        public string PEKERJAAN { get; set; }

        public string PTKP { get; set; }

        public string RECNUM { get; set; }

        public string TGL_SUBMIT { get; set; }

        

    }
}
