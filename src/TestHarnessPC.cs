/*
 * Runs a mount demo: the first Update mounts the character on the pivot's MountCharacter and
 * attaches the camera to its MountCamera, aimed at the character's head bone, then about five
 * seconds after Start it dismounts the character with a null parent.
 */
using UnityEngine;

[System.Serializable]
public class TestHarnessPC : MonoBehaviour {

	public GameObject characterGameObject;
	public GameObject pivotCharacter = null;
	MountCharacter mountCharacterObject = null;
	MountCamera mountCharacterCameraObject = null;
	public GameObject cameraGameObject = null;
	public GameObject pivotStage = null;
	bool bInit = false;
	bool bSet;
	
	float start;
	
	public void Start()
	{
		mountCharacterObject = pivotCharacter.GetComponent("MountCharacter") as MountCharacter;
		mountCharacterCameraObject = pivotCharacter.GetComponent("MountCamera") as MountCamera;
		start = Time.time;
	}
	
	public void Update()
	{
		// Running this in Update rather than Start means the mounts' Start, which calls StartUp,
		// has already cached their pivots.
		if(!bInit)
		{
			Initialise();
			bInit = true;
		}
		
		// start is taken in Start; bSet makes the dismount happen once, on the first frame past
		// five seconds.
		if(Time.time > start + 5 && !bSet)
		{
			bSet = true;
			mountCharacterObject.DismountCharacterObject(null);
		}
	}
	
	//Initialise
	public void Initialise()
	{
		mountCharacterObject.MountCharacterObject(characterGameObject.transform);
		
		Character characterScript = characterGameObject.GetComponent("Character") as Character;
		mountCharacterCameraObject.MountCameraObject(cameraGameObject, characterScript.GetHeadBoneTransform());
	}
}
