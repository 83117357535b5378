/*
 * These are two region record shapes: one uses properties with CLASS, the other uses public fields
 * with POSTCODE.
 */
namespace LorveBex.Models
{
	public class RegionsResponse
	{
		public string CODE { get; set; }
		public string DESCRIPTION { get; set; }
		public string CLASS { get; set; }
	}

    public class RegionsResponseNew
    {
        public string CODE;
        public string DESCRIPTION;
        public string POSTCODE;
    }
}
