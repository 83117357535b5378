/*
 * Describes a tree of nodes. The wrapper carries a success flag, a count and the top-level
 * Jaringan nodes. Each node nests its own CHILDREN array, so a whole subtree travels inside one
 * object. Total is a separate field and is not derived from Result.Length.
 */
namespace LorveBex.Models
{
    public class BindingGetNetworkViewModel
    {
        public bool Status { get; set; }
        public int Total { get; set; }
        public Jaringan[] Result { get; set; }
    }

    public class Jaringan
    {
        public string ID {get; set;}
        public string NAMA { get; set; }
        public string PARENTID { get; set; }
        public int STATUS { get; set; }
        public bool IS_LAST { get; set; }
        /// <summary>
        /// HAVE_CHILDREN and IS_LAST are set apart from CHILDREN, so a node can report children
        /// while its CHILDREN array is null.
        /// </summary>
        public bool HAVE_CHILDREN { get; set; }

        public decimal FPREMIGROUP { get; set; }
        public decimal FPREMIGROUPSYSTEM { get; set; }
        public decimal FPREMIPRIBADI { get; set; }
        public decimal FPREMIPRIBADISYSTEM { get; set; }
        public string STATUSMEMBER { get; set; }
        public string PERINGKAT { get; set; }
        public string BONUSPOSISI { get; set; }
        public string NOPOLIS { get; set; }
        public string SPONSOR { get; set; }
        public int JUMLAHDOWNLINE { get; set; }
        public string KODEAGEN { get; set; }
        public string NOLISENSI { get; set; }
        public string STATUSAGEN { get; set; }
        public Jaringan[] CHILDREN { get; set; }
    }
}
