/*
 * Relays the EventSystem's begin-drag, drag, end-drag and drop callbacks on this UI object to C#
 * events, raising each only when it has subscribers and the event data is non-null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAgent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    public delegate void OnBeginDragHandler_CallBack(PointerEventData eventData);
    public delegate void OnDragHandler_CallBack(PointerEventData eventData);
    public delegate void OnEndDragHandler_CallBack(PointerEventData eventData);
    public delegate void OnDropHandler_CallBack(PointerEventData eventData);

    public event OnBeginDragHandler_CallBack onBeginDragHandler;
    public event OnDragHandler_CallBack onDragHandler;
    public event OnEndDragHandler_CallBack onEndDragHandler;
    public event OnDropHandler_CallBack onDropHandle;

    public void OnBeginDrag(PointerEventData eventData)
    {    
        if (onBeginDragHandler != null && null != eventData)
        {
            onBeginDragHandler(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {         
        if (onDragHandler != null && null != eventData)
        {
            onDragHandler(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {      
        if (onEndDragHandler != null && null != eventData)
        {
            onEndDragHandler(eventData);
        }
    }

    /// <summary>
    /// Drop is delivered to the object under the pointer when a drag ends, so this fires on the
    /// target, not on the object being dragged.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (onDropHandle != null && null != eventData)
        {
            onDropHandle(eventData);
        }
    }
}
