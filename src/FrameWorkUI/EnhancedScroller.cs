using UnityEngine;

namespace FrameWorkUI
{
	public delegate int GetNumberOfCellsDelegate(EnhancedScroller scroller);
	public delegate float GetCellViewSizeDelegate(EnhancedScroller scroller, int dataIndex);
	public delegate EnhancedScrollerCellView GetCellViewDelegate(EnhancedScroller scroller, int dataIndex, int cellIndex);
	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
	public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);
	public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);
	public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
	public delegate void CellViewDeletedDelegate(EnhancedScrollerCellView cellView);
	public delegate void EnhancedScrollerCellViewDragDelegate(EnhancedScrollerCellView cellView);

	/// <summary>
	/// The recycling scroll list whose delegate gives the cell count, sizes and views.
	/// </summary>
	public class EnhancedScroller : MonoBehaviour
	{
	}
}
