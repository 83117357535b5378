/*
 * Three text fields, TITLE, KET and DESC, each null by default.
 */
namespace LorveBex.Models
{
    public class DataNoPolis
    {
        public string TITLE { set; get; }
        public string KET { set; get; }
        public string DESC { set; get; }
    }
}
