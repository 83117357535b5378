/*
 * Carries an integer Status, a Data string and a Message.
 */
namespace LorveBex.Models
{
    public class BindingVerifyModel
    {
        public int Status { get; set; }
        public string Data { set; get; }
        public string Message { set; get; }
    }
}
