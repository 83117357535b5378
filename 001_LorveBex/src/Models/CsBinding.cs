/*
 * CSBinding holds contact fields, an Err text, a string Status and a two-level tree: categories,
 * each with a list of SubKategori entries carrying an integer cmsId, a name and a Site string.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class CSBinding
    {
        public string Email { get; set; }
        public string Err { get; set; }
        public string Hp { get; set; }
        public List<DataKategori> ListKategori { get; set; }
        public string Nama { get; set; }
        public string Status { get; set; }
    }

    public class DataKategori
    {
        public string NamaKategori { get; set; }
        public List<SubKategori> SubKategori { get; set; }
    }

    public class SubKategori
    {
        public int cmsId { get; set; }
        public string NamaSub { get; set; }
        public string Site { get; set; }
    }
}
