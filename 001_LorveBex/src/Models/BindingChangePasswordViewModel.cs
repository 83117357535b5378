/*
 * Carries a boolean Status with a text Message; Status defaults to false when unset.
 */
namespace LorveBex.Models
{
    public class BindingChangePasswordViewModel
    {
        public bool Status { get; set; }
        public string Message { get; set; }
    }
}
