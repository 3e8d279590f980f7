namespace BundleSolutionSDK
{
	/// <summary>
	/// How downloaded files are checked before they are applied: Relaxed by size, Strict also by hash.
	/// </summary>
	public enum VerifyMode
	{
		Relaxed,
		Strict
	}
}
