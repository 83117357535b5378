/*
 * ModelHistoryPremi carries header fields for one NOSPAJ and an array of ModelRincianPremi lines,
 * each with a due date, a decimal JUMLAH, a NOPOLIS, a date and a STATUSBAYAR string.
 */
using System;

namespace LorveBex.Models
{
    public class ModelHistoryPremi
    {
        public ModelRincianPremi[] HISTORYPREMI { get; set; }
        public string MESSAGE { get; set; }
        /// <summary>
        /// STATUS is a string here, unlike the integer STATUS of most other response models.
        /// </summary>
        public string STATUS { get; set; }
        public string ALAMATPP { get; set; }
        public string NAMAPP { get; set; }
        public string NOSPAJ { get; set; }
        public DateTime TANGGAL_MULAIPERTANGGUNGAN { get; set; }
        public string TOTALPREMIPAY { get; set; }
        public string TOTALOUTSTANDING { get; set; }
    }

    public class ModelRincianPremi
    {
        public DateTime DUEDATE { get; set; }
        public decimal JUMLAH { get; set; }
        public string NOPOLIS { get; set; }
        public DateTime TANGGAL { get; set; }
        public string STATUSBAYAR { get; set; }
    }
}
