/*
 * Carries a MESSAGE string with an integer STATUS that defaults to 0.
 */
namespace LorveBex.Models
{
    public class ModelBayarAAJI
    {
        public string MESSAGE { get; set; }
        public int STATUS { get; set; }
    }
}
