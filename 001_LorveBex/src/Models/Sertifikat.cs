/*
 * ModelListSertifikat wraps a status, a message and a list of Sertifikat entries. Each entry is an
 * integer id with a name and a FILEEXT string.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class ModelListSertifikat
    {
        public List<Sertifikat> DATA { set; get; }
        public string MESSAGE { set; get; }
        public int STATUS { set; get; }
    }
    public class Sertifikat
    {
        public string FILEEXT { set; get; }
        public int IDSERTIFIKAT { set; get; }
        public string NAMASERTIFIKAT { set; get; }
    }
}
