/*
 * Wraps one DATADASHBOARD string together with MESSAGE and an integer STATUS.
 */
namespace LorveBex.Models
{
    public class ModelDashboard
    {
        public string DATADASHBOARD { get; set; }
        public string MESSAGE { get; set; }
        public int STATUS { get; set; }
    }
}
