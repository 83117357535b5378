/*
 * Stores inbox messages under an auto-incremented ID; the flags FLAGBACA and PENTING are strings
 * rather than bools, and TGLPESAN is a DateTime.
 */
using SQLite;
using System;

namespace LorveBex.Utils.Tables
{
    public class TableInbox
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string DESCPESAN { get; set; }
        public string FLAGBACA { get; set; }
        public string NOPESAN { get; set; }
        public string PENTING { get; set; }
        public string SUBJECTPESAN { get; set; }
        public DateTime TGLPESAN { get; set; }
        public string TIPEPESAN { get; set; }
    }
}
