using System;
using LuaInterface;

public partial class DelegateFactory
{
	/// <summary>
	/// Makes each delegate type that a wrap builds from a Lua function creatable: the delegate
	/// calls the function with its own arguments and returns the function's first result.
	/// </summary>
	static void Register()
	{
		DelegateTraits<FrameWorkUI.GetNumberOfCellsDelegate>.Init(f => scroller => Convert.ToInt32(First(f.LazyCall(scroller))));
		DelegateTraits<FrameWorkUI.GetCellViewSizeDelegate>.Init(f => (scroller, dataIndex) => Convert.ToSingle(First(f.LazyCall(scroller, dataIndex))));
		DelegateTraits<FrameWorkUI.GetCellViewDelegate>.Init(f => (scroller, dataIndex, cellIndex) => (FrameWorkUI.EnhancedScrollerCellView)First(f.LazyCall(scroller, dataIndex, cellIndex)));
		DelegateTraits<UnionAdMgr.UnionFullScreenHandler>.Init(f => (adType, adID) => f.Call(adType, adID));
		DelegateTraits<UnionAdMgr.UnionRewardAdHandler>.Init(f => (adType, adID) => f.Call(adType, adID));
		DelegateTraits<UnionAdMgr_IOS.UnionFullScreenHandler>.Init(f => (adType, adID) => f.Call(adType, adID));
		DelegateTraits<UnionAdMgr_IOS.UnionRewardAdHandler>.Init(f => (adType, adID) => f.Call(adType, adID));
	}

	static object First(object[] results)
	{
		return results.Length > 0 ? results[0] : null;
	}
}
