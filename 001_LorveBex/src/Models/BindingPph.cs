/*
 * Bundles file text, a message, a period string and an integer status.
 */
namespace LorveBex.Models
{
    public class BindingPph
    {
        public string FILE { set; get; }
        public string MESSAGE { set; get; }
        public string PERIODE { set; get; }
        public int STATUS { set; get; }
    }
}
