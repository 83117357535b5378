/*
 * Reports a MESSAGE string and an integer STATUS.
 */
namespace LorveBex.Models
{
    public class ModelConfirmePolis
    {
        public string MESSAGE { get; set; }
        public int STATUS { get; set; }
    }
}
