/*
 * Base for preview widgets. Init hooks a button's input so that dragging spins Tf_Parent about the
 * vertical axis. Subclasses fill in the removal, press and release hooks.
 */
using UnityEngine;

public class PreviewParent : MonoBehaviour {
	public UIButton 	Btn_Collider;	
	public Transform	Tf_Parent;
	
	private Vector3		LastTapPos;
		
	protected void Init(){
		Btn_Collider.AddInputDelegate(DragDelegate);		
	}
	
	private void DragDelegate(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS){
			LastTapPos = ptr.origPos;
			
			PressListener();
        }else if(ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG){
			
			// Speed is the pointer travel since the last event times 35, in degrees per second.
			// For example, a 4-unit move to the right gives -140.
			float ang = (ptr.devicePos - LastTapPos).magnitude * 35.0f;
			if(ptr.devicePos.x > LastTapPos.x){
				ang *= -1.0f;
			}
				
			Tf_Parent.Rotate(Vector3.up * ang * Time.deltaTime);
			
			LastTapPos = ptr.devicePos;
		}else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE){
			ReleaseListener();
        }
	}
	
	public void RemoveAll(){		
		RemoveAllListener();
	}
		
	protected virtual void RemoveAllListener(){}
	
	protected virtual void PressListener(){}
	protected virtual void ReleaseListener(){}
}
