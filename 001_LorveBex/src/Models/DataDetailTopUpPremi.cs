/*
 * A title and description text pair, both null until set.
 */
namespace LorveBex.Models
{
    public class DataDetailTopUpPremi
    {
        public string TITLE { get; set; }
        public string DESC { get; set; }
    }
}
