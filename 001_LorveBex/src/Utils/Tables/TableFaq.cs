/*
 * Maps a SQLite-net row of TANYA, JAWAB, CONTENT and LINK strings under an auto-increment RECNUM
 * key.
 */
using SQLite;

namespace LorveBex.Utils.Tables
{
    public class TableFaq
    {
        [PrimaryKey, AutoIncrement]
        public int RECNUM { get; set; }
        public string TANYA { get; set; }
        public string JAWAB { get; set; }
        public string CONTENT { get; set; }
        public string LINK { get; set; }

    }
}
