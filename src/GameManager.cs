/*
 * A shared state holder reached through a static instance that Awake sets. It carries the roster
 * of scene characters, the character hive, the mute flag, the chosen stage scene, the share
 * message and the stage's dance-start slider value.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	public FontBook fontBook;
	public Font fontStandard;
	public float sliderValue;
	public CharacterHive characterHive;
	public List<Character> listSceneCharacters = new List<Character>();
	private SceneType selectedScene = SceneType.GenCircleSet;
	private string message = string.Empty;
	private bool bGameMuted;
	private int photoPlantCount;
	/// <summary>
	/// getInstance returns null until an Awake has run, and the latest Awake replaces it.
	/// </summary>
	static GameManager instance;

	public virtual void  Awake () {
		instance = this;
		characterHive.Create();
	}
	public static GameManager getInstance () {
		return instance;
	}
	public virtual bool  IsGameMuted () {
		return bGameMuted;
	}
	public virtual void  SetGameMuted (bool bMute) {
		bGameMuted = bMute;
	}
	public virtual void  IncrementPhotoPlantCount () {
		photoPlantCount++;
		Debug.Log("IncrementPhotoPlantCount: count=" + photoPlantCount);
	}
	public virtual void  SetSelectedScene (SceneType scene) {
		selectedScene = scene;
	}
	public virtual SceneType  GetSelectedScene () {
		return selectedScene;
	}
	public virtual void  SetMessage (string msg) {
		message = msg;
	}
	public virtual string  GetMessage () {
		return message;
	}
	public virtual void  UploadRecording () {
		Debug.Log("UploadRecording: shared=" + ReplayRecorder.Share(GetMessage()));
	}
	public virtual void  ParkSceneCharacters () {
		// Roster characters go under the hive pivot, a child of the kept object, so they remain
		// when a level loads; both level loaders call this first.
		foreach (Character ch in listSceneCharacters)
			ch.ParentCharacter(characterHive.HivePivot);
	}
}
