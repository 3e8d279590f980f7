using System.Collections;

namespace BundleSolutionSDK
{
	/// <summary>
	/// One request: the caller yields Send() in a coroutine, then checks IsError().
	/// </summary>
	public interface HttpRequest
	{
		bool IsError();
		string ErrorMessage();
		IEnumerator Send();
		string Text();
		byte[] Data();
	}
}
