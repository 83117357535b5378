/*
 * Maps a SQLite-net row with the same columns as TableFaqNew: ID key, TITLE, TGL, DESKRIPSI,
 * KONTEN and PUBLISH.
 */
using System;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableNews
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string TITLE { get; set; }
        public DateTime TGL { get; set; }
        public string DESKRIPSI { get; set; }
        public string KONTEN { get; set; }
        public bool PUBLISH { get; set; }
    }
}
