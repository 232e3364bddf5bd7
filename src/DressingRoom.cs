/*
 * Runs the dressing room, with one character shown on characterPivot at a time. The other
 * characters in GameManager.listSceneCharacters wait under its PivotHide, and the hive supplies
 * and takes back characters. Start restores the roster or adds a first character. Adding,
 * removing, changing type and drag-swapping all end in SetCurrentCharacter, which parks the old
 * character and mounts the new. Camera pan, zoom and the tap hit test all work through roomCamera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DressingRoom : MonoBehaviour {
	public DCCharacterPivot characterPivot;
	public DCCameraMount cameraMount;
	public Camera roomCamera;
	public AudioSource soundCamera;
	public float zoomFactor = 0.1f;
	public float cameraMoveRange = 100;
	private GameManager gameManager;
	private Character current;
	/// <summary>
	/// The last pan offset applied, so MoveCamera can displace the camera by the change only.
	/// </summary>
	private Vector3 cameraOffset;

	public virtual void  Start () {
		gameManager = GameManager.getInstance();
		AudioListener.volume = gameManager.IsGameMuted() ? 0 : 1;
		cameraMount.MountCamera(roomCamera.transform);
		foreach (Character ch in gameManager.listSceneCharacters)
			ch.ParentCharacter(characterPivot.PivotHide.gameObject);
		if (gameManager.listSceneCharacters.Count == 0) {
			AddNewCharacter();
			iGUICode_DressingRoom.getInstance().ShowHelp(false, true);
		} else
			SetCurrentCharacter(gameManager.listSceneCharacters[0]);
	}
	void  SetCurrentCharacter (Character ch) {
		// Parking happens only when switching to a different character. RemoveCharacter and
		// CharacterTypeChange set current to null first, so a character they have already
		// unmounted is not parked here.
		if (current != null && current != ch) {
			characterPivot.RemoveCharacter(current.GetCharacterUID());
			current.ParentCharacter(characterPivot.PivotHide.gameObject);
		}
		current = ch;
		// Colliders are made once per character, on first selection, when no CapsuleCollider is
		// yet on the hips; IsCurrentModelHit needs it.
		if (current.colliderHipsObject.GetComponent(typeof(CapsuleCollider)) == null)
			current.CreateColliders();
		characterPivot.ReMountCharacter(current.transform, characterPivot);
		Debug.Log("SetCurrentCharacter: " + current.name + " type=" + current.characterType);
		iGUICode_DressingRoom gui = iGUICode_DressingRoom.getInstance();
		gui.RefreshButtonMale();
		// A name equal to the UID counts as unnamed, so the field shows its default text.
		// RemoveCharacter resets the name this way before handing a character back to the hive.
		gui.txtCharacterName.value = current.name == current.GetCharacterUID() ? gui.TextFieldCharacterNameDefault : current.name;
	}
	public virtual void  AddNewCharacter () {
		// A Blondie is tried first, then an HGuy; when the hive has neither, nothing changes.
		Character ch = gameManager.characterHive.PopCharacter(CharacterType.CharacterBlondie);
		if (ch == null)
			ch = gameManager.characterHive.PopCharacter(CharacterType.CharacterHGuy);
		if (ch == null)
			return;
		Debug.Log("AddNewCharacter: " + ch.name);
		gameManager.listSceneCharacters.Add(ch);
		SetCurrentCharacter(ch);
	}
	public virtual void  RemoveCharacter () {
		List<Character> list = gameManager.listSceneCharacters;
		// The roster never drops below one character.
		if (list.Count <= 1) {
			Debug.Log("RemoveCharacter: the last character stays");
			return;
		}
		Character ch = current;
		int idx = list.IndexOf(ch);
		Debug.Log("RemoveCharacter: " + ch.name);
		ch.CharacterDeletedCalled();
		ch.name = ch.GetCharacterUID();
		characterPivot.RemoveCharacter(ch.GetCharacterUID());
		list.RemoveAt(idx);
		current = null;
		gameManager.characterHive.PushCharacter(ch);
		// Selects the character now at the removed index, or the new last one. For example,
		// removing index 2 of 3 leaves a count of 2, so Min(2, 1) selects index 1.
		SetCurrentCharacter(list[Mathf.Min(idx, list.Count - 1)]);
	}
	public virtual void  CharacterTypeChange (bool bPlayIdle) {
		// Swaps to the other type, and the new character takes the old one's slot in the roster,
		// so the order is kept.
		CharacterType type = current.characterType == CharacterType.CharacterBlondie ? CharacterType.CharacterHGuy : CharacterType.CharacterBlondie;
		Character ch = gameManager.characterHive.PopCharacter(type);
		if (ch == null)
			return;
		Character old = current;
		Debug.Log("CharacterTypeChange: " + old.name + " -> " + ch.name);
		gameManager.listSceneCharacters[gameManager.listSceneCharacters.IndexOf(old)] = ch;
		characterPivot.RemoveCharacter(old.GetCharacterUID());
		current = null;
		gameManager.characterHive.PushCharacter(old);
		SetCurrentCharacter(ch);
		if (bPlayIdle)
			ch.PlayRandomIdleAnimation();
	}
	public virtual bool  IsCurrentCharacterMale () {
		return current != null && current.Sex == SexType.Male;
	}
	public virtual Character  GetCurrentSceneCharacter () {
		return current;
	}
	public virtual void  SetCharacterOutfit (string outfitName) {
		current.SetOutfit(outfitName);
	}
	public virtual void  SetCharacterOutfitPalette (string paletteName) {
		current.SetPalette(paletteName);
	}
	public virtual void  SetCharacterNextPalette () {
		current.SetPaletteNext();
	}
	public virtual void  SetCharacterHairStyle (string hairName) {
		current.SetHairStyle(hairName);
	}
	public virtual void  SetCharacterHairPalette (string paletteName) {
		current.SetHairPalette(paletteName);
	}
	public virtual void  PlayNextClothingAnimation () {
		current.PlayNextClothingAnimation();
	}
	public virtual void  SetCharacterName (string characterName) {
		Debug.Log("SetCharacterName: " + characterName);
		current.name = characterName;
	}
	public virtual void  UpdateCharacterPhoto (Texture2D tex, Color32 skinColor) {
		current.TextureCharacterFace(tex, skinColor);
	}
	public virtual void  ShowShadows (bool bShow) {
		Debug.Log("ShowShadows: " + bShow);
		foreach (Character ch in gameManager.listSceneCharacters)
			ch.ShowBlobShadow(bShow);
		// Pooled characters in the hive get the same shadow setting.
		gameManager.characterHive.ShowShadows(bShow);
	}
	public virtual void  ShowReflections (bool bShow) {
		Debug.Log("ShowReflections: " + bShow);
		characterPivot.UseReflection = bShow;
		// Remounting is what applies the new reflection setting to the shown character.
		characterPivot.ReMountCharacter(current.transform, characterPivot);
	}
	public virtual void  Mute (bool bMute) {
		Debug.Log("Mute: " + bMute);
		AudioListener.volume = bMute ? 0 : 1;
		gameManager.SetGameMuted(bMute);
	}
	public virtual IEnumerator  PlayIdleAnimation () {
		// Steps through the current character's idle list, making every roster character play idle
		// i. Each wait is the length of the current character's clip.
		for (int i = 0; i < current.listAnimationsIdle.Count; i++) {
			foreach (Character ch in gameManager.listSceneCharacters)
				ch.PlayIdleAnimation(i, 0.3f);
			yield return new WaitForSeconds(current.GetAnimLength(current.listAnimationsIdle[i]));
		}
	}
	public virtual void  MoveCamera (Vector2 fingerPos) {
		// The finger position is normalised to -0.5..0.5 about the screen centre, then scaled. For
		// example, a finger at the right edge and half height with a range of 100 gives (50, 0,
		// 0).
		Vector3 offset = new Vector3(fingerPos.x / Screen.width - 0.5f, fingerPos.y / Screen.height - 0.5f, 0) * cameraMoveRange;
		// Only the change since the last call is passed, so repeated calls at the same spot do not
		// move the camera further.
		cameraMount.DisplaceCamera(offset - cameraOffset);
		cameraOffset = offset;
		Debug.Log("MoveCamera: offset=" + offset);
	}
	public virtual void  Zoom (Vector2 fingerPos, float delta) {
		// A positive delta narrows the view. For example, FOV 60, delta 50 and factor 0.1 give 55,
		// and the result is clamped to 20..80.
		roomCamera.fieldOfView = Mathf.Clamp(roomCamera.fieldOfView - delta * zoomFactor, 20, 80);
		Debug.Log("Zoom: fieldOfView=" + roomCamera.fieldOfView);
	}
	public virtual bool  IsCurrentModelHit (Vector2 fingerPos) {
		if (current == null)
			return false;
		CapsuleCollider collider = (CapsuleCollider)current.colliderHipsObject.GetComponent(typeof(CapsuleCollider));
		RaycastHit hit;
		// Only the hips capsule is tested, along the camera ray through the finger, up to 10000
		// units.
		bool bHit = collider.Raycast(roomCamera.ScreenPointToRay(fingerPos), out hit, 10000);
		Debug.Log("IsCurrentModelHit: " + bHit);
		return bHit;
	}
	public virtual void  ModelHit (Vector2 fingerPos) {
		if (IsCurrentModelHit(fingerPos))
			current.PlayNextClothingAnimation();
	}
	public virtual void  ModelDragEnd (bool bPrevious) {
		List<Character> list = gameManager.listSceneCharacters;
		// Moves one character forward, or back when bPrevious, with the index passed through
		// GeneralFunctions.WrapValue over 0..Count-1.
		int idx = GeneralFunctions.getInstance().WrapValue(list.IndexOf(current) + (bPrevious ? -1 : 1), 0, list.Count - 1);
		SetCurrentCharacter(list[idx]);
	}
}
