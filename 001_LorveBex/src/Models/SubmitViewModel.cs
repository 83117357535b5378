/*
 * Combines a bool Status, an int Error, a Message and a LastToken string.
 */
namespace LorveBex.Models
{
    public class SubmitViewModel
    {
        public bool Status { get; set; }
        public int Error { get; set; }
        public string Message { get; set; }
        public string LastToken { get; set; }
    }
}
