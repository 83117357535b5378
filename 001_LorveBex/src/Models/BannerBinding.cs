/*
 * Holds one banner entry: a numeric Id, a Banner_Url and a Link_Url.
 */
namespace LorveBex.Models
{
    public class BannerBinding
    {
        public long Id { get; set; }
        public string Banner_Url { get; set; }
        public string Link_Url { get; set; }
    }
}
