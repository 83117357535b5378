/*
 * Maps a SQLite-net row with an auto-increment ID, TITLE, a TGL date, DESKRIPSI, KONTEN and a
 * PUBLISH flag, the same shape as TableNews.
 */
using System;
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableFaqNew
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
