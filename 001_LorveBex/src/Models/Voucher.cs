/*
 * resListVoucher wraps a status, a message and a list of DataVoucher entries. Each voucher keeps
 * EXPIREDDATE as a string and IS_USED as an int rather than a bool.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class resListVoucher
    {
        public List<DataVoucher> DATA { get; set; }
        public string MESSAGE { get; set; }
        public int STATUS { get; set; }
    }

    public class DataVoucher
    {
        public string BODYDETAIL { get; set; }
        public string EXPIREDDATE { get; set; }
        public string IMGTITLE { get; set; }
        public int IS_USED{ get; set; }
        public string KODEVOUCHER { get; set; }
        public string NOPOLIS { get; set; }
        public string TITLE { get; set; }
    }
}
