/*
 * Holds a DATA string, a MESSAGE string and an integer STATUS.
 */
namespace LorveBex.Models
{
    public class DataLoyalty
    {
        public string DATA { set; get; }
        public string MESSAGE { set; get; }
        public int STATUS { set; get; }
    }
}
