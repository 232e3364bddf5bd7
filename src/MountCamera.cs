using UnityEngine;

[System.Serializable]
public class MountCamera : MountBase {

	GameObject cameraGameObject;
	public Transform cameraFocus = null;
	public bool bUseCameraRotationDampening;
	
	public void Start()
	{
		StartUp();
	}

	public void Update()
	{
		UpdateCamera();
	}
	
	//Updates camera
	public void UpdateCamera()
	{
		// Checked first because IsMountedCamera dereferences cameraGameObject.
		if(cameraGameObject == null)
			return;
		
		if(!IsMountedCamera())
			return;
		
		UpdateCameraTarget(bUseCameraRotationDampening);
	}
	
	//Update Camera Target with a smooth transition
	public void UpdateCameraTarget(bool bUseDampening)
	{		
		if(cameraFocus == null)
			return;
		
		if(bUseDampening)
		{
			Quaternion newRot = Quaternion.LookRotation(cameraFocus.transform.position - cameraGameObject.transform.position);
			// Scaled by frame time: at 60 fps each frame closes about a tenth of the remaining
			// angle (6 * 1/60 = 0.1).
			cameraGameObject.transform.rotation = Quaternion.Slerp(cameraGameObject.transform.rotation, newRot, Time.deltaTime * 6f); //6f lerp rotation constant
		}
		else
		{
			//Hard Code
			Vector3 targetPosition = cameraFocus.transform.position;
			cameraGameObject.transform.LookAt(targetPosition);
		}
	}
	
	public new GeneralFunctions GF()
	{
		return GeneralFunctions.getInstance();
	}
	
	//Mounts a camera object
	public void MountCameraObject(GameObject camera, Transform cameraFocusTransform)
	{
		cameraGameObject = camera;
		
		// A null focus keeps the previous cameraFocus rather than clearing it.
		if(cameraFocusTransform != null)
			cameraFocus = cameraFocusTransform;
		
		GF().ParentGameObject(camera, pivotMount.gameObject);
		
		// Snaps straight to the focus on mount, so the camera does not ease in from its old
		// rotation.
		UpdateCameraTarget(false);
	}
	
	//Hides the camera components
	public new void HideComponents()
	{
		pivotMain.SetActive(false);
	}
	
	//Returns true if camera is the child of pivotMount
	public bool IsMountedCamera()
	{
		// Compares parents, so this turns false once anything re-parents the camera, and
		// UpdateCamera stops aiming it.
		return pivotMount == cameraGameObject.transform.parent;
	}
}
