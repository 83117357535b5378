/*
 * Three strings, where STATUS is text rather than a number.
 */
namespace LorveBex.Models
{
    public class ModelReqSPAJ
    {
        public string KDAKSES { set; get; }
        public string MESSAGE { set; get; }
        public string STATUS { set; get; }
    }
}
