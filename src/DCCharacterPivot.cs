/*
 * Parents character transforms under PivotMain, keeps them in a list and moves them to other
 * pivots. Mounting also places the character's reflection: with UseReflection on and
 * PivotReflection set, the reflection object from the Character component goes under
 * PivotReflection; otherwise an existing reflection is hidden under PivotHide. The remount methods
 * call the target pivot's MountCharacter and then drop the entry from this pivot's list, matching
 * characters by the UID their Character component returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Class for Character and Reflection Pivot Mounting.
/// </summary>

[System.Serializable]
public class DCCharacterPivot : MonoBehaviour {
	public Transform PivotMain;
	public Transform PivotReflection;
	public Transform PivotHide;
	public bool UseReflection = false;
	public Vector3 ReflectionAxis = new Vector3();
	
	private GeneralFunctions GF;
	/// <summary>
	/// Searched by UID in the remount and remove methods.
	/// </summary>
	List<Transform> CharactersMounted;
	///<summary>
	///Initializes the variables.
	///</summary>
	
	public virtual void Start () {
		CharactersMounted = new List<Transform>();
		GF = GeneralFunctions.getInstance();
	}
	
	public virtual void Update () {
		
	}
	
	/// <summary>
	/// Another pivot can call this before this pivot's Start has run, so the list and GF are
	/// created here when still null.
	/// </summary>
	void MountCharacter( Transform characterTransform) {
		if(PivotMain == null)
			return ;
		
		if(CharactersMounted == null)
			CharactersMounted = new List<Transform>();
		if(GF == null)
			GF = GeneralFunctions.getInstance();
		
		CharactersMounted.Add(characterTransform);
		
		GF.ParentGameObject(characterTransform, PivotMain);

		if(UseReflection && PivotReflection != null)
			Reflect(characterTransform);
		else
			HideAndMountReflection(characterTransform);
	}
	
	void  Reflect( Transform characterTransform) {
		Character character = characterTransform.gameObject.GetComponent("Character") as Character;
		if(character == null)
			return;
		
		GameObject reflectGO = character.GetReflectionCharacter(ReflectionAxis);
		
		GF.ParentGameObject(reflectGO.transform, PivotReflection);
		
	}
	
	void HideAndMountReflection(Transform tf) {
		Character character = tf.gameObject.GetComponent("Character") as Character;
		if(character == null)
			return;
		
		if(character.IsNullCharacterReflection())
			return;
		
		character.HideReflection(PivotHide);
	}

	/// <summary>
	/// Walks the list with a manual index i so RemoveAt can drop the match; returning straight
	/// after the removal stops the foreach from going on over the changed list. Returns false,
	/// mounting nothing, when no UID matches.
	/// </summary>
	public virtual bool  ReMountCharacter(string sUID, DCCharacterPivot newPivot) {
		int i = 0;
		
		foreach(Transform tf in CharactersMounted) {
			Character character = tf.gameObject.GetComponent("Character") as Character;
			
			if(character != null && sUID == character.GetCharacterUID()) {
				newPivot.MountCharacter(tf);
				
				CharactersMounted.RemoveAt(i);
				return true;
			}
			i++;
		}
		return false;
	}

	/// <summary>
	/// When this pivot does not hold the character, it is mounted on newPivot directly, so it ends
	/// up there either way.
	/// </summary>
	public virtual void ReMountCharacter(Transform characterTransform, DCCharacterPivot newPivot) {
		Character character = characterTransform.gameObject.GetComponent("Character") as Character;
		
		string sUID = character.GetCharacterUID();
		
		if(ReMountCharacter(sUID, newPivot)) 
			return ;
		
		newPivot.MountCharacter(characterTransform);
	}

	public virtual void ReMountAllCharacters(DCCharacterPivot newPivot) {
		
		foreach(Transform tf in CharactersMounted) {
			newPivot.MountCharacter(tf);
		}
		
		// Empties the list only after every character has been mounted on newPivot.
		while(CharactersMounted.Count > 0)
			CharactersMounted.RemoveAt(0);
		
	}

	/// <summary>
	/// Removes only the first match and only from the list; the transform keeps its parent.
	/// </summary>
	public virtual void RemoveCharacter(string characterUID) {
		int i=0;
		foreach(Transform tfChar in CharactersMounted) {
			Character character = tfChar.gameObject.GetComponent("Character") as Character;
			
			if(character != null && characterUID == character.GetCharacterUID()) {
				CharactersMounted.RemoveAt(i);
				break;
			}
			
			i++;
		}
	}
}
