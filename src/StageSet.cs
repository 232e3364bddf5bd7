/*
 * Runs a stage. Start mounts each roster character on the current pattern's pivots, puts the
 * camera on the first mount and sizes the dance-start slider to the song. StartScene steps through
 * PreDance, Dance, Bow and FadeOut. AbortScene and StopScene bump sceneCount, so a running
 * StartScene sees its number is stale at its next check and quits. Effects switch through
 * SetEffect, and SetPatternNext moves the dancers to the next pattern's pivots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageSet : MonoBehaviour
{
	public GameManager gameManager;
	public List<Transform> patterns;
	public List<DCCameraMount> cameraMounts;
	public Transform mainCamera;
	public DanceMoves danceMoves;
	public Snow snow;
	public Smoke smoke;
	public Fireworks fireworks;
	public Confetti confetti;
	public LightCycle lightStrobe;
	public FireFlare fireFlare;
	public string defaultDance = "Shufflin";
	public float preDanceTime = 2;
	public float bowTime = 3;
	public float fadeOutTime = 2;
	public float cameraChangeTime = 4;
	public SceneMode sceneMode;
	public PatternType patternType;

	private DCMediaPlayer mediaPlayer;
	private iGUICode_Set0002GenerationCircleSet stageGUI;
	/// <summary>
	/// Index of the camera mount now holding the camera.
	/// </summary>
	private int iCamera;
	/// <summary>
	/// Generation counter: each StartScene takes a new number, and any abort or stop advances it.
	/// </summary>
	private int sceneCount;

	public virtual void  Awake ()
	{
		if (gameManager == null)
			gameManager = GameManager.getInstance ();
	}

	public virtual IEnumerator Start ()
	{
		// Found by name: the media player GameObject made by the kept objects.
		mediaPlayer = (DCMediaPlayer)GameObject.Find ("DCMediaPlayer").GetComponent (typeof(DCMediaPlayer));
		stageGUI = iGUICode_Set0002GenerationCircleSet.getInstance ();
		yield return null;

		DCCharacterPivot[] pivots = GetPivots ();
		List<Character> dancers = gameManager.listSceneCharacters;
		for (int i = 0; i < dancers.Count; i++)
			pivots [i].ReMountCharacter (dancers [i].transform, pivots [i]);
		cameraMounts [0].MountCamera (mainCamera);

		AudioClip song = GetSong ();
		// The slider's range is the song length truncated to whole seconds.
		stageGUI.SetSliderDanceStartTime ((int)song.length);
		stageGUI.sliderDanceStartTime.value = gameManager.sliderValue;
		Debug.Log ("StageSet: " + dancers.Count + " dancers on " + patternType + ", song " + song.name + " " + song.length + "s");
	}

	DCCharacterPivot[] GetPivots ()
	{
		// The enum value is used as the index into patterns, which must be in enum order.
		return patterns [(int)patternType].GetComponentsInChildren<DCCharacterPivot> ();
	}

	AudioClip GetSong ()
	{
		List<Character> dancers = gameManager.listSceneCharacters;
		// The song follows the first dancer's dance, or defaultDance when the roster is empty.
		return danceMoves.GetAudioClip (dancers.Count > 0 ? dancers [0].GetDanceAnim () : defaultDance);
	}

	void SetSceneMode (SceneMode mode)
	{
		sceneMode = mode;
		Debug.Log ("StartScene: " + mode);
	}

	void NextCamera ()
	{
		// Cycles through the mounts; with 3 mounts, index 2 goes to 0.
		int next = (iCamera + 1) % cameraMounts.Count;
		cameraMounts [iCamera].RemountCamera (cameraMounts [next]);
		iCamera = next;
		Debug.Log ("StartScene: camera " + cameraMounts [next].name);
	}

	void StopDances ()
	{
		foreach (Character c in gameManager.listSceneCharacters) {
			c.StopAnimation (c.GetDanceAnim ());
			c.PlayIdleAnimation (0, 0.3f);
		}
	}

	public virtual IEnumerator StartScene ()
	{
		// This run's number; after every wait, a mismatch means another call has superseded it.
		int scene = ++sceneCount;
		List<Character> dancers = gameManager.listSceneCharacters;
		stageGUI.SceneStarted ();

		SetSceneMode (SceneMode.PreDance);
		foreach (Character c in dancers)
			c.PlayRandomPreDanceAnimation ();
		yield return new WaitForSeconds (preDanceTime);
		if (scene != sceneCount)
			yield break;

		SetSceneMode (SceneMode.Dance);
		AudioClip song = GetSong ();
		float startTime = stageGUI.GetDanceStartTime ();
		// The chosen start is stored so the slider shows it again when the stage next starts.
		gameManager.sliderValue = startTime;
		mediaPlayer.SetAudioClip (song);
		mediaPlayer.PlaySong ();
		AudioSource source = mediaPlayer.GetAudioSource ();
		source.time = startTime;
		foreach (Character c in dancers) {
			string dance = c.GetDanceAnim ();
			// Each dancer's speed comes from its clip length, the song length and the start time,
			// so dance and song stay together.
			float speed = GeneralFunctions.getInstance ().GetCharacterAnimSpeed (c.GetAnimLength (dance), song.length, startTime);
			c.PlayDanceAnimationFrom (dance, startTime);
			c.SetAnimSpeed (dance, speed);
			Debug.Log ("StartScene: " + c.name + " dances " + dance + " from " + startTime + "s at speed " + speed);
		}
		ReplayRecorder.StartRecording ();
		float cameraTime = Time.time + cameraChangeTime;
		// The loop ends when the run is superseded, the song stops, or playback reaches bowTime
		// before the end (117 s for a 120 s song with bowTime 3). cameraTime advances by a fixed
		// step rather than from now, so the changes keep to a schedule.
		while (scene == sceneCount && source.isPlaying && source.time < song.length - bowTime) {
			if (Time.time >= cameraTime) {
				NextCamera ();
				cameraTime += cameraChangeTime;
			}
			yield return null;
		}
		if (scene != sceneCount)
			yield break;

		SetSceneMode (SceneMode.Bow);
		foreach (Character c in dancers)
			c.PlayRandomBowAnimation ();
		yield return new WaitForSeconds (bowTime);
		if (scene != sceneCount)
			yield break;

		SetSceneMode (SceneMode.FadeOut);
		stageGUI.LogoShowing ();
		// Waits until the media player's fade coroutine finishes.
		yield return mediaPlayer.StartCoroutine (mediaPlayer.StopSong (fadeOutTime));
		if (scene != sceneCount)
			yield break;
		ReplayRecorder.StopRecording ();
		stageGUI.StartCoroutine (stageGUI.RecordingComplete ());
		stageGUI.CheckForShare ();
		stageGUI.ShowPlayButton (true);
	}

	public virtual void  AbortScene ()
	{
		Debug.Log ("AbortScene");
		// Makes any running StartScene stale so it stops at its next check.
		sceneCount++;
		mediaPlayer.GetAudioSource ().Stop ();
		StopDances ();
		ReplayRecorder.StopRecording ();
		stageGUI.ShowPlayButton (true);
		stageGUI.btnPattern.setEnabled (true);
	}

	public virtual IEnumerator StopScene (bool bFadeSong, bool bStopRecording)
	{
		Debug.Log ("StopScene: fade=" + bFadeSong + " stopRecording=" + bStopRecording);
		sceneCount++;
		if (bStopRecording)
			ReplayRecorder.StopRecording ();
		// A fade time of 0 when not fading; this coroutine does not wait for the fade.
		mediaPlayer.StartCoroutine (mediaPlayer.StopSong (bFadeSong ? fadeOutTime : 0));
		StopDances ();
		yield break;
	}

	public virtual IEnumerator LoadDressingRoom (bool bWaitFade, bool bUploaded)
	{
		Debug.Log ("LoadDressingRoom: uploaded=" + bUploaded);
		if (bWaitFade)
			yield return new WaitForSeconds (fadeOutTime);
		gameManager.ParkSceneCharacters ();
		Application.LoadLevel ("DressingRoom");
	}

	public virtual IEnumerator SetPatternNext ()
	{
		DCCharacterPivot[] from = GetPivots ();
		// Wraps to the first pattern: value 3 of 4 patterns becomes 0.
		patternType = (PatternType)(((int)patternType + 1) % patterns.Count);
		DCCharacterPivot[] to = GetPivots ();
		List<Character> dancers = gameManager.listSceneCharacters;
		for (int i = 0; i < dancers.Count; i++)
			from [i].ReMountCharacter (dancers [i].transform, to [i]);
		Debug.Log ("SetPatternNext: " + patternType);
		yield break;
	}

	/// <summary>
	/// When toggle is set, enable is ignored and the new state is the reverse of state. Otherwise
	/// enable is applied as given, and the applied state is returned.
	/// </summary>
	bool SetEffect (string effect, bool enable, bool toggle, bool state, Action<bool> set)
	{
		if (toggle) {
			enable = !state;
			Debug.Log (effect + "SetEnabled: " + enable);
		}
		set (enable);
		return enable;
	}

	public virtual bool SnowSetEnabled (bool enable, bool toggle)
	{
		return SetEffect ("Snow", enable, toggle, snow.GetEnabled (), snow.SetEnabled);
	}

	public virtual bool LightStrobeSetEnabled (bool enable, bool toggle)
	{
		return SetEffect ("LightStrobe", enable, toggle, lightStrobe.enabled, b => lightStrobe.enabled = b);
	}

	public virtual bool FireworksSetEnabled (bool enable, bool toggle)
	{
		return SetEffect ("Fireworks", enable, toggle, fireworks.GetEnabled (), fireworks.SetEnabled);
	}

	public virtual bool SmokeSetEnabled (bool enable, bool toggle)
	{
		return SetEffect ("Smoke", enable, toggle, smoke.GetEnabled (), smoke.SetEnabled);
	}

	public virtual bool ConfettiSetEnabled (bool enable, bool toggle)
	{
		// Confetti has no enable setter, so on triggers a burst and off stops it.
		return SetEffect ("Confetti", enable, toggle, confetti.GetEnabled (), b => {
			if (b)
				confetti.TriggerConfetti ();
			else
				confetti.StopConfetti ();
		});
	}

	/// <summary>
	/// All five effects are switched off directly, not toggled.
	/// </summary>
	public virtual void  DisableExclusiveEffects ()
	{
		SnowSetEnabled (false, false);
		LightStrobeSetEnabled (false, false);
		FireworksSetEnabled (false, false);
		SmokeSetEnabled (false, false);
		ConfettiSetEnabled (false, false);
	}

	public virtual void  TriggerFireFlare ()
	{
		Debug.Log ("TriggerFireFlare");
		fireFlare.TriggerFlare ();
	}
}
