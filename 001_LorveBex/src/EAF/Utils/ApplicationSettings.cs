namespace EAF.Utils
{
	/// <summary>
	/// The one setting for the server's address. It ends in "/api/"; callers take the server's
	/// root with .Replace("/api/", ""). The host sets it at start (--api).
	/// </summary>
	public static class ApplicationSettings
	{
		public static string APIURL = "http://127.0.0.1:5080/api/";
	}
}
