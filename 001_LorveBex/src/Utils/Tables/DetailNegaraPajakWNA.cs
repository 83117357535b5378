/*
 * DetailNegaraPajakWNA wraps a list of NegaraPajakWNA rows; each row is a SQLite entry keyed by an
 * auto-incremented ID, so nothing in the mapping stops several rows sharing one NOPOLIS.
 */
using System.Collections.Generic;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class DetailNegaraPajakWNA
    {
        public List<NegaraPajakWNA> NEGARA_PAJAK_WNA { get; set; }
       
    }

    public class NegaraPajakWNA
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string NOPOLIS { get; set; }
        public string NEGARA { get; set; }
        public string NPWP { get; set; }
        public string ALASAN { get; set; }
        public string PENJELASAN { get; set; }
        public string GABUNGAN { get; set; }
    }
}
