/*
 * Returns an integer STATUS with a MESSAGE string.
 */
namespace LorveBex.Models
{
    public class BindingSubmitEditPohon
    {
        public int STATUS { set; get; }
        public string MESSAGE { set; get; }
    }
}
