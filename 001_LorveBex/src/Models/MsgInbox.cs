/*
 * ModelMsgInbox carries a list of DataMsgInbox messages, an ERR text and a string STATUS. Its
 * JUMLAHDATA count is set independently of the list's size.
 */
using System;
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class ModelMsgInbox
    {
        public List<DataMsgInbox> DATAMSG { get; set; }
        public string ERR { get; set; }
        public int JUMLAHDATA { get; set; }
        public string STATUS { get; set; }
    }

    public class DataMsgInbox
    {
        public string DESCPESAN { get; set; }
        /// <summary>
        /// FLAGBACA and PENTING are strings, not booleans, so tests on them must compare text.
        /// </summary>
        public string FLAGBACA { get; set; }
        public string NOPESAN { get; set; }
        public string PENTING { get; set; }
        public string SUBJECTPESAN { get; set; }
        public DateTime TGLPESAN { get; set; }
        public string TIPEPESAN { get; set; }
    }
}
