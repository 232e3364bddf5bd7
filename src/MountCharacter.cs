/*
 * Reparents a character's transform under the ground-zero pivot set up by MountBase.StartUp, keeps
 * its Character component for callers, and later moves it to another parent.
 */
using UnityEngine;

[System.Serializable]
public class MountCharacter : MountBase {

	GameObject characterBase;
	Character characterObject;
	Transform headBoneTransform;
		
	public void Start()
	{
		StartUp();
	}
	
	//Mounts a character
	public void MountCharacterObject(Transform character)
	{		
		this.characterObject = character.GetComponent("Character") as Character;
		this.characterBase = character.gameObject;
		
		GF().ParentGameObject(characterBase.transform, pivotGroundZero);
	}
	
	//Dismount character
	public void DismountCharacterObject(Transform newParent)
	{
		// Skips the move when nothing has been mounted yet.
		if(characterBase == null)
			return;
		
		GF().ParentGameObject(characterBase.transform, newParent);
	}
	
	public Character GetCharacterObject()
	{
		return characterObject;	
	}
}
