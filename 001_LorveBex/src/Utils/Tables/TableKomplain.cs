/*
 * Stores one ticket per row with contact details, KATEGORI and SUB_KATEGORI, a description, up to
 * two attachments as name and URL pairs, JAWABAN and STATUS, all as strings.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableKomplain
    {

        /// <summary>
        /// The blank line does not matter: the attribute still applies to ID, which stays the
        /// auto-incremented key.
        /// </summary>
        [PrimaryKey, AutoIncrement]

        public int ID { get; set; }

        public string TANGGAL { get; set; }

        public string NO_TIKET { get; set; }

        public string USER_ID { get; set; }

        public string NAMA { get; set; }

        public string NO_HP { get; set; }

        public string EMAIL { get; set; }

        public string KATEGORI { get; set; }

        public string SUB_KATEGORI { get; set; }

        public string DESKRIPSI { get; set; }

        public string LAMPIRAN1 { get; set; }

        public string LAMPIRAN1_URL { get; set; }

        public string LAMPIRAN2 { get; set; }

        public string LAMPIRAN2_URL { get; set; }

        public string JAWABAN { get; set; }

        public string STATUS { get; set; }

        public string ID_CMS { get; set; }

        public string SUBJECT { get; set; }

        public string REQUEST_TYPE { get; set; }
    }
}
