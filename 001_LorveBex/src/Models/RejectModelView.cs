/*
 * Carries only an integer STATUS; no SQLite attributes are applied to it.
 */
using SQLite;
namespace LorveBex.Models
{
	public class RejectModelView
	{
		public int STATUS { get; set; }

	}
}
