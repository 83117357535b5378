/*
 * Holds a success flag, a message and a NewPass string.
 */
namespace LorveBex.Models
{
    public class BindingViewModel
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public string NewPass { get; set; }
    }
}
