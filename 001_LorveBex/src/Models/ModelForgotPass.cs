/*
 * An integer STATUS paired with a NOVERIFIKASI string.
 */
namespace LorveBex.Models
{
    public class ModelForgotPass
    {
        public int STATUS { get; set; }
        public string NOVERIFIKASI { get; set; }
    }
}
