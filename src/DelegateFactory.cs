/*
 * Declares a static slot for each of many delegate types, drawn from System, UnityEngine,
 * UnityEngine.UI, DOTween, KBEngine and game classes, plus an Init entry point. The slots are
 * static, so every caller shares one copy of each, and each holds null until some code assigns it.
 * None of the shown members assigns a slot. Init runs no setup of its own and simply calls
 * Register, so any preparation of these slots has to come from there.
 */
using System;
using LuaInterface;
using System.Collections.Generic;
using KBEngine;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using ICSharpCode.SharpZipLib.Zip;


using UnityEngine.UI;
using UnityEngine.EventSystems;


public partial class DelegateFactory 
{
	/// <summary>
	/// Field names follow the pattern s_ plus the delegate type name, plus a suffix for the generic
	/// argument where one exists, such as _bool, _int or _string, so that closed generics of the
	/// same delegate get separate fields.
	/// </summary>
	static UnityEngine.Events.UnityAction<System.Boolean> s_UnityAction_bool;
	static System.Predicate<System.Int32> s_Predicate_int;
	static System.Action<System.Int32> s_Action_int;
	static System.Comparison<System.Int32> s_Comparison_int;
	static System.Func<System.Int32,System.Int32> s_Func_int_int;
	/// <summary>
	/// Action&lt;object&gt; and Action&lt;bool&gt; further down are separate delegate types, so
	/// each gets its own slot even though both are Action.
	/// </summary>
	static System.Action<System.Object> s_Action_object;
	static UnityEngine.Camera.CameraCallback s_CameraCallback;
	static UnityEngine.Application.AdvertisingIdentifierCallback s_AdvertisingIdentifierCallback;
	static UnityEngine.Application.LowMemoryCallback s_LowMemoryCallback;
	static UnityEngine.Application.LogCallback s_LogCallback;
	static UnityEngine.Events.UnityAction s_UnityAction;
	static System.Action<System.Boolean> s_Action_bool;
	static System.Func<System.Boolean> s_Func_bool;
	static System.Action s_Action;
	static UnityEngine.AudioClip.PCMReaderCallback s_PCMReaderCallback;
	static UnityEngine.AudioClip.PCMSetPositionCallback s_PCMSetPositionCallback;
	/// <summary>
	/// The ColliderAgent2D and ColliderAgent callback slots refer to delegate types nested in those
	/// classes, so their signatures are whatever those classes declare.
	/// </summary>
	static ColliderAgent2D.OnTriggerEnter2D_CallBack s_OnTriggerEnter2D_CallBack;
	static UnityEngine.RectTransform.ReapplyDrivenProperties s_ReapplyDrivenProperties;
	static UnityEngine.Events.UnityAction<System.Single> s_UnityAction_float;
	static UnityEngine.UI.InputField.OnValidateInput s_OnValidateInput;
	static UnityEngine.Events.UnityAction<System.String> s_UnityAction_string;
	/// <summary>
	/// The FrameWorkUI slots down to GetCellViewDelegate cover both scroller events and data-source
	/// lookups such as cell count, cell size and cell view.
	/// </summary>
	static FrameWorkUI.CellViewVisibilityChangedDelegate s_CellViewVisibilityChangedDelegate;
	static FrameWorkUI.ScrollerScrolledDelegate s_ScrollerScrolledDelegate;
	static FrameWorkUI.ScrollerSnappedDelegate s_ScrollerSnappedDelegate;
	static FrameWorkUI.ScrollerScrollingChangedDelegate s_ScrollerScrollingChangedDelegate;
	static FrameWorkUI.ScrollerTweeningChangedDelegate s_ScrollerTweeningChangedDelegate;
	static FrameWorkUI.CellViewDeletedDelegate s_CellViewDeletedDelegate;
	static FrameWorkUI.EnhancedScrollerCellViewDragDelegate s_EnhancedScrollerCellViewDragDelegate;
	static FrameWorkUI.GetNumberOfCellsDelegate s_GetNumberOfCellsDelegate;
	static FrameWorkUI.GetCellViewSizeDelegate s_GetCellViewSizeDelegate;
	static FrameWorkUI.GetCellViewDelegate s_GetCellViewDelegate;
	static UnityEngine.Canvas.WillRenderCanvases s_WillRenderCanvases;
	static UnityEngine.Events.UnityAction<System.Int32> s_UnityAction_int;
	/// <summary>
	/// The name ends in _hashtable while the delegate parameter is a Dictionary&lt;string,
	/// object&gt;, so a search for the type will not find this field by its name.
	/// </summary>
	static System.Action<Dictionary<string, object>> s_Action_hashtable;
	static System.Action<UnityEngine.Object[]> s_Action_objectA;
	static ColliderAgent.OnCollisionEnter_CallBack s_OnCollisionEnter_CallBack;
	static ColliderAgent.OnCollisionStay_CallBack s_OnCollisionStay_CallBack;
	static ColliderAgent.OnCollisionExit_CallBack s_OnCollisionExit_CallBack;
	static ColliderAgent.OnTriggerEnter_CallBack s_OnTriggerEnter_CallBack;
	static ColliderAgent.OnTriggerStay_CallBack s_OnTriggerStay_CallBack;
	static ColliderAgent.OnTriggerExit_CallBack s_OnTriggerExit_CallBack;
	static ColliderAgent.OnControllerColliderHit_Callback s_OnControllerColliderHit_Callback;
	/// <summary>
	/// Holds the delegate type declared by KBEngine.NetworkInterface; its signature is set there.
	/// </summary>
	static KBEngine.NetworkInterface.ConnectCallback s_ConnectCallback;
	/// <summary>
	/// Holds KBELuaUtil.CallLuaFunction, the delegate type that KBELuaUtil declares.
	/// </summary>
	static KBELuaUtil.CallLuaFunction s_CallLuaFunction;
	/// <summary>
	/// In DOTween, a DOGetter returns the current value and a DOSetter takes the new value. The
	/// paired slots below repeat this for double, int, uint, long, ulong, string, the Vector types,
	/// Quaternion, Color, Rect and RectOffset.
	/// </summary>
	static DOGetter<System.Single> s_DOGetter_float;
    static DOSetter<System.Single> s_DOSetter_float;
    static DOGetter<System.Double> s_DOGetter_double;
    static DOSetter<System.Double> s_DOSetter_double;
    static DOGetter<System.Int32> s_DOGetter_int;
    static DOSetter<System.Int32> s_DOSetter_int;
    static DOGetter<System.UInt32> s_DOGetter_uint;
    static DOSetter<System.UInt32> s_DOSetter_uint;
    static DOGetter<System.Int64> s_DOGetter_long;
    static DOSetter<System.Int64> s_DOSetter_long;
    static DOGetter<System.UInt64> s_DOGetter_ulong;
    static DOSetter<System.UInt64> s_DOSetter_ulong;
    static DOGetter<System.String> s_DOGetter_string;
    static DOSetter<System.String> s_DOSetter_string;
    static DOGetter<UnityEngine.Vector2> s_DOGetter_Vector2;
    static DOSetter<UnityEngine.Vector2> s_DOSetter_Vector2;
    static DOGetter<UnityEngine.Vector3> s_DOGetter_Vector3;
    static DOSetter<UnityEngine.Vector3> s_DOSetter_Vector3;
    static DOGetter<UnityEngine.Vector4> s_DOGetter_Vector4;
    static DOSetter<UnityEngine.Vector4> s_DOSetter_Vector4;
    static DOGetter<UnityEngine.Quaternion> s_DOGetter_Quaternion;
    static DOSetter<UnityEngine.Quaternion> s_DOSetter_Quaternion;
    static DOGetter<UnityEngine.Color> s_DOGetter_Color;
    static DOSetter<UnityEngine.Color> s_DOSetter_Color;
    static DOGetter<UnityEngine.Rect> s_DOGetter_Rect;
    static DOSetter<UnityEngine.Rect> s_DOSetter_Rect;
    static DOGetter<UnityEngine.RectOffset> s_DOGetter_rectOffset;
    static DOSetter<UnityEngine.RectOffset> s_DOSetter_rectOffset;
	/// <summary>
	/// TweenCallback takes no arguments, while TweenCallback&lt;int&gt; passes an int, so each
	/// needs its own slot.
	/// </summary>
	static TweenCallback s_TweenCallback;
	static TweenCallback<System.Int32> s_TweenCallback_int32;
	static System.Predicate<string> s_Predicate_string;
	static System.Action<string> s_Action_string;
	static System.Comparison<string> s_Comparison_string;
	/// <summary>
	/// Predicate, Action and Comparison over Dropdown.OptionData, and then over GameObject, each
	/// get a separate slot per element type.
	/// </summary>
	static System.Predicate<UnityEngine.UI.Dropdown.OptionData> s_Predicate_OptionData;
	static System.Action<UnityEngine.UI.Dropdown.OptionData> s_Action_OptionData;
	static System.Comparison<UnityEngine.UI.Dropdown.OptionData> s_Comparison_OptionData;
	static System.Predicate<UnityEngine.GameObject> s_Predicate_GameObject;
	static System.Action<UnityEngine.GameObject> s_Action_GameObject;
	static System.Comparison<UnityEngine.GameObject> s_Comparison_GameObject;
	/// <summary>
	/// Android and iOS versions of UnionAdMgr.
	/// </summary>
	static UnionAdMgr.UnionFullScreenHandler s_UnionFullScreenHandler;
	static UnionAdMgr.UnionRewardAdHandler s_UnionRewardAdHandler;
	/// <summary>
	/// UnionAdMgr_IOS declares delegates with the same names as UnionAdMgr, so the IOS suffix keeps
	/// these two field names from clashing with the two above.
	/// </summary>
	static UnionAdMgr_IOS.UnionFullScreenHandler s_UnionFullScreenHandlerIOS;
	static UnionAdMgr_IOS.UnionRewardAdHandler s_UnionRewardAdHandlerIOS;
	/// <summary>
	/// The four DragAgent slots match the begin-drag, drag, end-drag and drop callback types that
	/// DragAgent declares.
	/// </summary>
	static DragAgent.OnBeginDragHandler_CallBack s_OnBeginDragHandler_CallBack;
	static DragAgent.OnDragHandler_CallBack s_OnDragHandler_CallBack;
	static DragAgent.OnEndDragHandler_CallBack s_OnEndDragHandler_CallBack; 
	static DragAgent.OnDropHandler_CallBack s_OnDropHandler_CallBack; 
	static LocalizationManager.GameVoidDelegate s_GameVoidDelegate; 

	/// <summary>
	/// The only method in this class body. Calling it more than once simply calls Register again.
	/// </summary>
	public static void Init(){ 
		Register();
	}
}
