namespace FrameWorkUI
{
	/// <summary>
	/// Lets Lua be a scroller's delegate: each method hands on to the matching function.
	/// </summary>
	public class EnhancedScrollerLuaDelegate
	{
		public GetNumberOfCellsDelegate GetNumberOfCellsFunc;
		public GetCellViewSizeDelegate GetCellViewSizeFunc;
		public GetCellViewDelegate GetCellViewFunc;

		public EnhancedScrollerLuaDelegate(GetNumberOfCellsDelegate getNumberOfCells, GetCellViewSizeDelegate getCellViewSize, GetCellViewDelegate getCellView)
		{
			GetNumberOfCellsFunc = getNumberOfCells;
			GetCellViewSizeFunc = getCellViewSize;
			GetCellViewFunc = getCellView;
		}

		public int GetNumberOfCells(EnhancedScroller scroller)
		{
			return GetNumberOfCellsFunc(scroller);
		}

		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
		{
			return GetCellViewSizeFunc(scroller, dataIndex);
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
		{
			return GetCellViewFunc(scroller, dataIndex, cellIndex);
		}
	}
}
