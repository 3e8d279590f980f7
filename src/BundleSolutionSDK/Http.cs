namespace BundleSolutionSDK
{
	/// <summary>
	/// Makes the requests the update kit downloads through; the ranged form asks for length bytes
	/// from offset.
	/// </summary>
	public interface Http
	{
		HttpRequest Get(string url);
		HttpRequest Get(string url, long offset, int length);
	}
}
