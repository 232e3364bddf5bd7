using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines the generic camera settings.
/// Use this class on a unique GameObject camera set up for a song. Camera animation is not necessary but recommended.
/// </summary>

[System.Serializable]
public class DCCameraMount : MonoBehaviour {
	public DCCameraType DCMountType;
	
	public Transform CameraMount;
	
	public List<Transform> CameraFocus = new List<Transform>();
	/// <summary>
	/// Starts at -1 because MountCamera pre-increments before use, so the first mount selects focus
	/// index 0.
	/// </summary>
	int iCameraFocus = -1;
	
	///-<summary>
	///Uses quaternion to define smooth rotation of camera. It is recommendet to use this option.
	///</summary>
	public bool UseRotationDampening = true;
	/// <summary>
	/// Multiplied by Time.deltaTime to give the Slerp fraction each frame, so larger values turn
	/// the camera toward its target faster.
	/// </summary>
	public float RotationDampeningFactor = 6;

	Transform MainCamera;
	private GeneralFunctions GFunct;
	public float FOV;
	float defaultFOV;
	
	
	/// <summary>
	/// The camera animation.
	/// Drop here the Camera Animation Gameobject that moves the camera.

	///	Normaly this camera should be a child of the camera target.

	///	Its important to make sure that the camera is looking in the direction of the speaker,

	/// the dance move and the cys position you 
	/// wish to center.
	/// </summary>

	public GameObject cameraAnimation; 

	public Vector3 offsetVector; 
	
	public virtual void  Start (){
		// Zero or negative means the 60 degree default, and other values are clamped to 1..180.
		// For example, FOV 200 becomes 180. The result is kept in defaultFOV so RemountCamera can
		// restore it.
		if(FOV <= 0)
            defaultFOV = 60;
		else
        	defaultFOV = Mathf.Clamp(FOV, 1, 180);
		FOV = defaultFOV;
	}
	///<summary>
	///Adds a target for the camera to follow. 
	///</summary>
	///<param name="targ">
	///Target transform where the camera should look
	///</param>
    public virtual void AddCameraTarget(Transform targ) {
		CameraFocus.Add(targ);
    }
	///<summary>
	///Removes all targets from the camera Focus list.
	///</summary>
	public virtual void ClearCameraTargets() {
		CameraFocus.Clear();
	}
	///<summary>
	///Sets the animation end.
	///</summary>
	///

	public virtual void SetAnimationEnd(){
		if(cameraAnimation == null)
			return ;
		
		Animation anim  = (Animation)cameraAnimation.GetComponent(typeof(Animation));
		
		if(anim == null)
			return;
		
		// Places the clip 0.01 s before its end, which leaves it on its final frames.
		anim["Take 001"].time = anim["Take 001"].clip.length - 0.01f;
	}
	///<summary>
	///move animation to given timePosition in seconds
	///</summary>
	public virtual void SetAnimationPosition(float timePosition){
		if(cameraAnimation == null)
			return ;

		Animation anim 		= (Animation)cameraAnimation.GetComponent(typeof(Animation));
		
		if(anim == null)
			return;
		
		// Positions past the clip length are ignored, and the current time is kept.
		if(anim["Take 001"].clip.length >= timePosition)
			anim["Take 001"].time = timePosition;
	}
	///<summary>
	///Sets the animation position relative timeDivider between 0 and 1.
	///</summary>
	public virtual void  SetAnimationPositionRelative(float relPosition){

		relPosition = Mathf.Clamp01(relPosition);
		
		if(cameraAnimation == null)
			return ;
		
		Animation anim  = (Animation)cameraAnimation.GetComponent(typeof(Animation));
		
		if(anim == null)
			return;
		
		if(anim["Take 001"].clip.length <= 0)
			return ;
		
		// For example, a 20 s clip with relPosition 0.25 is set to 5 s.
		anim["Take 001"].time = anim["Take 001"].clip.length * relPosition;
	}

	///<summary>
	///Move camera in given local position.
	///</summary>

	public virtual void DisplaceCamera(Vector3 vDisp) {
		if(vDisp == null)
			return;
		if(MainCamera == null)
			return;

		MainCamera.localPosition += vDisp;
	}



	GeneralFunctions GF() {
		if(GFunct == null) {
			GFunct = GeneralFunctions.getInstance();
		}
		return GFunct;
	}

	
	public virtual void LateUpdate() {
		if(MainCamera == null)
			return ;
		
		UpdateCameraTarget(UseRotationDampening);
	}
	
	public virtual void  RemountCamera (DCCameraMount newCameraMount) {
		// Restores this mount's own FOV before handing the camera over, so it starts from the
		// default the next time it is mounted here.
		FOV = defaultFOV;
		newCameraMount.MountCamera(MainCamera);
		// The camera is dropped only when it moved to another mount. Remounting onto this same
		// mount keeps it.
		if(newCameraMount != this)
			MainCamera = null;
		
	}
	public virtual void RemountCamera (DCCameraMount newCameraMount, int idxFocus, float newFOV) {
		
		newCameraMount.MountCamera(MainCamera, idxFocus, newFOV);
		if(newCameraMount != this)
			MainCamera = null;
		
	}
	public virtual bool IsCameraMounted() {
		return MainCamera != null;
	}
	public virtual void MountCamera (Transform cameraTransform, int idxFocus, float newFOV) {
		// Stored one below idxFocus because the other overload pre-increments, so idxFocus itself
		// ends up selected.
		iCameraFocus = idxFocus - 1;
		FOV = newFOV;
		MountCamera(cameraTransform);
	}
	public virtual void MountCamera (Transform cameraTransform) {
		if(cameraTransform == null || CameraMount == null || CameraFocus == null)
            return;
		
		// Each mount starts with no look-at offset.
		offsetVector = Vector3.zero;
		
		MainCamera = cameraTransform;
		
		GF().ParentGameObject(cameraTransform, CameraMount);
		
		if(CameraFocus.Count > 0)
			iCameraFocus = GF().WrapValue(++iCameraFocus, 0, CameraFocus.Count - 1);
		
		if(FOV <= 0)
			MainCamera.camera.fieldOfView = 60;
		else
			MainCamera.camera.fieldOfView = Mathf.Clamp(FOV, 1, 180);
		
		// Points straight at the target once, without dampening, so a newly mounted camera does
		// not slerp from its previous orientation.
		UpdateCameraTarget(false);
		
	}

	public virtual void ResetTargetCycle() {
		iCameraFocus = -1;
	}
	private void UpdateCameraTarget(bool bUseDampening) {
		if(CameraFocus == null)
			return ;
		if(CameraFocus.Count == 0)
			return ;
		// Clamped every frame because targets can be cleared or added after mounting.
		iCameraFocus = GF().Clamp(iCameraFocus, 0, CameraFocus.Count - 1);
		if(CameraFocus[iCameraFocus] == null)
			return ;
		
		if(bUseDampening) {
			
			Quaternion rot;
			// offsetVector shifts the look point only on this dampened path. The LookAt branch
			// below ignores it.
			rot = Quaternion.LookRotation(CameraFocus[iCameraFocus].transform.position + offsetVector - MainCamera.transform.position);
			MainCamera.transform.rotation = Quaternion.Slerp(MainCamera.transform.rotation, rot, Time.deltaTime * RotationDampeningFactor);
		} else {
			Vector3 targetPosition = CameraFocus[iCameraFocus].position;
			
			MainCamera.transform.LookAt(targetPosition);
		}
	}


}
