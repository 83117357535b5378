/*
 * A titled entry with a description, a message and an integer STATUS. LAMPIRAN is a list of
 * LampiranCPD attachments, each holding a file, its type and its name.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class ModelCPD
    {
        public string DESCRIPTION { get; set; }
        public List<LampiranCPD> LAMPIRAN { get; set; }
        public string MESSAGE { get; set; }
        public int STATUS { get; set; }
        public string TITLE { get; set; }
    }

    public class LampiranCPD
    {
        public string FILE { get; set; }
        public string JENISFILE { get; set; }
        public string NAMAFILE { get; set; }
    }
}
