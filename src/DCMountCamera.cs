/*
 * Parents a camera under the base class's Mount transform and turns it toward cameraFocus each
 * frame while it stays parented there. Start must run StartUp first so pivotMount is set before
 * MountCameraObject uses it.
 */
using UnityEngine;

public class DCMountCamera : DCMountBase  {

	private GameObject cameraGameObject;
	public Transform cameraFocus;
	public bool bUseCameraRotationDampening;

	public virtual void Start () {
		StartUp();
	}

	// Update is called once per frame
	public virtual void Update () {
		UpdateCamera();
	}

	public virtual void UpdateCamera () {
		if(cameraGameObject == null)
			return ;
		
		if(IsMountedCamera() == false)
			return ;
		UpdateCameraTarget(bUseCameraRotationDampening);
	}

	/// <summary>
	/// With dampening, Slerp covers Time.deltaTime * 6 of the remaining turn per call, e.g. 0.1 at
	/// 60 frames per second; without it, LookAt turns at once.
	/// </summary>
	public virtual void UpdateCameraTarget (bool bUseDampening) {
		if(cameraFocus == null)
			return ;
		if(bUseDampening) {
			float factor = 6;
			
			Quaternion rot;
			rot = Quaternion.LookRotation(cameraFocus.transform.position - cameraGameObject.transform.position);
			cameraGameObject.transform.rotation = Quaternion.Slerp(cameraGameObject.transform.rotation, rot, Time.deltaTime * factor);
		} else {
			Vector3 targetPosition = cameraFocus.transform.position;
			
			
			cameraGameObject.transform.LookAt(targetPosition);
		}
	}

	public new GeneralFunctions GF () { return GeneralFunctions.getInstance(); }

	public virtual void MountCameraObject (GameObject camera, Transform cameraFocusTransform) {
		cameraGameObject = camera;
		// A null focus keeps the previous cameraFocus.
		if(cameraFocusTransform != null)
			cameraFocus = cameraFocusTransform;

		GF().ParentGameObject(camera, pivotMount.gameObject);
		
		UpdateCameraTarget(false);
	}

	public new void HideComponents () { pivotMain.SetActive(false); }
	
	/// <summary>
	/// Needs cameraGameObject set; UpdateCamera checks that before calling.
	/// </summary>
	public virtual bool IsMountedCamera () { return pivotMount == cameraGameObject.transform.parent; }

}
