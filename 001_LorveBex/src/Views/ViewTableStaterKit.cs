/*
 * Holds one flat record of string and integer values as public auto-properties, with no
 * attributes, validation or logic, so whatever is assigned is read back unchanged.
 */
using SQLite;
using Newtonsoft.Json;

namespace LorveBex.Views
{
    public class ViewTableStaterKit
    {
        public string ID_STATERKIT { get; set; }
        /// <summary>
        /// A separate string property; nothing in this class ties its value to ID_STATERKIT.
        /// </summary>
        public string ID_STATERKIT_STRING { get; set; }
        public string ID_SPAJ { get; set; }
        public string NAMA { get; set; }
        public string ALAMAT { get; set; }
        public string IMAGE { get; set; }
        public string STATUS { get; set; }
        /// <summary>
        /// STATUS and STATUS_INT are set independently, so this class does not keep them
        /// consistent.
        /// </summary>
        public int STATUS_INT { get; set; }
        public string MESSAGE_PENDING { get; set; }
        public int APPROVAL_AAJI { get; set; }
        public string PIN { get; set; }
        public string TANGGAL { get; set; }
        public string NOSPAJVALID { get; set; }
        public string NO_VA { get; set; }
        public string NO_VA_LAIN { get; set; }
        public string TGLAPPROVE { get; set; }
        public string NOPOLIS { get; set; }
        public string TGL_SUBMIT_AWAL { get; set; }
        public string TGL_SUBMIT_AKHIR { get; set; }
        public int PROMO { get; set; }

        /// <summary>
        /// Like the other int properties, this reads 0 until set, while the string properties read
        /// null.
        /// </summary>
        public int FLAG_MEDIA { get; set; }
        public int METODEPENAWARANSPAJ { get; set; }
    }
}
