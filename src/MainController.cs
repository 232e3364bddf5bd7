/*
 * Passes finger gestures on to iGUICode_DressingRoom. While a photo is selected, drags and pinches
 * are first sent to the image mask, with the drag's y negated. It also reports the roster count
 * against the hive's pool limit and loads the chosen stage after parking the characters.
 */
using UnityEngine;
using System.Collections;

public class MainController : MonoBehaviour {
	public DressingRoom dressingRoomCode;
	public GameManager gameManager;
	public PhotoSelection photoSelection;

	public virtual void  Awake () {
		gameManager = GameManager.getInstance();
	}
	public virtual int  GetCharactersSceneCount () {
		return gameManager.listSceneCharacters.Count;
	}
	public virtual int  GetCharactersSceneMax () {
		return gameManager.characterHive.poolLimits;
	}
	public virtual IEnumerator  LoadStage () {
		SceneType scene = gameManager.GetSelectedScene();
		// The dressing room is not a stage, so choosing it loads GenCircleSet instead.
		if (scene == SceneType.GenDressingRoom)
			scene = SceneType.GenCircleSet;
		Debug.Log("LoadStage: " + scene);
		// Characters are parked before the load so they come through it with the kept object.
		gameManager.ParkSceneCharacters();
		// The level is loaded by the enum value's name.
		Application.LoadLevel(scene.ToString());
		// All the work happens on the coroutine's first step.
		yield break;
	}
	bool  IsPhotoSelected () {
		return photoSelection.photoMode == PhotoMode.PhotoSelected;
	}
	public virtual void  OnTap (Vector2 fingerPos) {
		iGUICode_DressingRoom.getInstance().FingerGestureOnTap(fingerPos);
	}
	public virtual void  OnDoubleTap (Vector2 fingerPos) {
		iGUICode_DressingRoom.getInstance().FingerGestureOnDoubleTap(fingerPos);
	}
	public virtual void  OnDragBegin (Vector2 fingerPos, Vector2 startPos) {
		iGUICode_DressingRoom.getInstance().FingerGestureOnDragBegin(fingerPos, startPos);
	}
	public virtual void  OnDragMove (Vector2 fingerPos, Vector2 delta) {
		if (IsPhotoSelected())
			iGUICode_DressingRoom.getInstance().MoveImageMask(fingerPos, new Vector2(delta.x, -delta.y));
		iGUICode_DressingRoom.getInstance().FingerGestureOnDragMove(fingerPos, delta);
	}
	public virtual void  OnDragEnd (Vector2 fingerPos) {
		iGUICode_DressingRoom.getInstance().FingerGestureOnDragEnd(fingerPos);
	}
	public virtual void  OnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
		if (IsPhotoSelected())
			iGUICode_DressingRoom.getInstance().ScaleImageMask(delta);
		iGUICode_DressingRoom.getInstance().FingerGestureOnPinchMove(fingerPos1, fingerPos2, delta);
	}
	public virtual void  OnTwoFingerDragMove (Vector2 fingerPos1, Vector2 fingerPos2) {
		iGUICode_DressingRoom.getInstance().FingerGestureOnTwoFingerDragMove(fingerPos1, fingerPos2);
	}
}
