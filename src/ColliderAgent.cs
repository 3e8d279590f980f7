/*
 * Relays Unity's collision, trigger and controller-hit messages from the GameObject it sits on to
 * C# events, so other code can react by subscribing instead of adding its own component. Each
 * handler raises its event only when a subscriber exists and the argument is non-null; other calls
 * are silently dropped. ColliderAgent2D does the same for 2D trigger entry alone.
 */
using UnityEngine;

public class ColliderAgent : MonoBehaviour
{
	/// <summary>
	/// Each message gets its own delegate type, though the three collision ones and the three
	/// trigger ones share signatures.
	/// </summary>
	public delegate void OnCollisionEnter_CallBack(Collision collider);
	public delegate void OnCollisionExit_CallBack(Collision collision);
	public delegate void OnCollisionStay_CallBack(Collision collision);
	public delegate void OnControllerColliderHit_Callback(object hit);
	public delegate void OnTriggerEnter_CallBack(Collider collider);
	public delegate void OnTriggerExit_CallBack(Collider collision);
	public delegate void OnTriggerStay_CallBack(Collider collision);

	public event OnCollisionEnter_CallBack onCollisionEnter;
	public event OnCollisionStay_CallBack onCollisionStay;
	public event OnCollisionExit_CallBack onCollisionExit;

	public event OnTriggerEnter_CallBack onTriggerEnter;
	public event OnTriggerStay_CallBack onTriggerStay;
	public event OnTriggerExit_CallBack onTriggerExit;

	public event OnControllerColliderHit_Callback onControllerColliderHit;

	public void OnCollisionEnter(Collision collision) {
		if (onCollisionEnter != null && null != collision) {
			onCollisionEnter(collision);
		}
	}
	
	public void OnCollisionStay(Collision collision) {
		if (onCollisionStay != null && null != collision) {
			onCollisionStay(collision);
		}
	}

	public void OnCollisionExit(Collision collision) {
		if (onCollisionExit != null && null != collision) {
			onCollisionExit(collision);
		}
	}

	public void OnTriggerEnter(Collider other) {
		if (onTriggerEnter != null && null != other) {
			onTriggerEnter(other);
		}
	}
	
	public void OnTriggerStay(Collider other) {
		if (onTriggerStay != null && null != other) {
			onTriggerStay(other);
		}
	}
	
	public void OnTriggerExit(Collider other) {
		if (onTriggerExit != null && null != other) {
			onTriggerExit(other);
		}
	}

	/// <summary>
	/// Takes object rather than ControllerColliderHit and passes it on unchanged, so subscribers
	/// must cast it.
	/// </summary>
	public void OnControllerColliderHit(object hit) 
	{
		if (onControllerColliderHit != null && null != hit) 
		{
			onControllerColliderHit(hit);
		}
	}
}

public class ColliderAgent2D : MonoBehaviour
{
	public delegate void OnTriggerEnter2D_CallBack(Collider2D collider);
	
	/// <summary>
	/// This event is raised by OnTriggerEnter2D, not by a 2D collision.
	/// </summary>
	public event OnTriggerEnter2D_CallBack onCollision2DEnter;
	
	public void OnTriggerEnter2D(Collider2D other) {
		if (onCollision2DEnter != null && null != other) {
			onCollision2DEnter(other);
		}
	}
}
