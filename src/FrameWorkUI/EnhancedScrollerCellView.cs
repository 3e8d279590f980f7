using UnityEngine;

namespace FrameWorkUI
{
	/// <summary>
	/// Base component of a recyclable cell of an EnhancedScroller.
	/// </summary>
	public class EnhancedScrollerCellView : MonoBehaviour
	{
	}
}
