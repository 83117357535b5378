/*
 * A single CODE and DESCRIPTION text pair, both null by default.
 */
namespace LorveBex.Models
{
    public class ModelMasterKotaKecKel
    {
        public string CODE { get; set; }
        public string DESCRIPTION { get; set; }
    }
}
