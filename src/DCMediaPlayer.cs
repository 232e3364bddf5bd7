using System.Collections;
using UnityEngine;

public class DCMediaPlayer : MonoBehaviour {
	public DCMediaPlayerListener mediaPlayerListener;
	private GeneralFunctions GF;

	private string currentExportedTrackPath = string.Empty;
	
	public AudioClip currentAudioClip;
	public GameObject dcMediaGameObject;

	/// <summary>
	/// When true, SetAudioSource and SetAudioClip leave the current clip untouched.
	/// </summary>
	private bool isSongChosenFromMedia = false;

	///	<summary>
	///	Initialize iPhone Media Player on start.
	///	</summary>
	///	
	public virtual void Start () {
		GF = GeneralFunctions.getInstance();
		// Without a listener, the object is not kept across scene loads and audio.clip is not set
		// here.
		if(mediaPlayerListener == null)
			return ;
		

		DontDestroyOnLoad(dcMediaGameObject);
		audio.clip = currentAudioClip;
	}
	///	<summary>
	///	This function is used to track the changes on the iPhone Media library.
	///	</summary>
	///	<param name="track">
	///	track contains the information of the song. this track is 
	///	<system>A MediaPlayerTrack</system> which gets the track informaion.
	///	<see>MediaPlayerTrack</see>
	///	</param>
	///	

	private void MediaTrackChosenEvent(MediaPlayerTrack track) {

		Debug.Log("DCMediaTrackChosenEvent");

		if(track == null) {
			return;
		}
	}
	///	<summary>
	///	Returns <c>true</c> if a song is being played
	///	</summary>
	public virtual bool IsSongPlaying() {
		if(audio == null)
			return false;
		
		return audio.isPlaying;
	}

	public virtual bool IsDefaultSong() {
		return !isSongChosenFromMedia;
	}

	#region MediaPlayerListener
	private void FileWasExportedFromLibraryFailed(string error) {
		
		Debug.Log("DCFileWasExportedFromLibraryFailed " + error);
	}
	
	private void LoadIt(bool succeed, string error, AudioClip clip) {
		Debug.Log("PlayIt succeed=" + succeed + " error="+error);
		// On failure, the current clip is kept.
		if(succeed) {
			currentAudioClip = clip;
			audio.clip = currentAudioClip;
		}
	}
	
	
	#endregion

	///	<summary>
	///	Starts playing selected song.
	///	</summary>
	///	
	public virtual void PlaySong() {
		
		Debug.Log("PlaySong Started");
		
		if(GF.IsNullError(audio, "PlaySong: No audio component attached to DCMediaPlayer game object"))
			return ;
		
		// Volume is reset before the playing check, so it is restored even when the call is
		// rejected.
		audio.volume = 1;

		if(!GF.DCAssert(!audio.isPlaying, "PlaySong: Already playing song"))
			return ;

		if(!GF.IsNullError(currentAudioClip, "PlaySong: current audio clip is null")) {
			audio.clip = currentAudioClip;
			audio.Play();
		}
	}

	public virtual string GetSongTitle() {
		return string.Empty;
	}

	///	<summary>
	///	Stops the current song, fading it out if necessary.
	///	</summary>
	///	<param name="fadeLength">
	///	Fade out sound.
	///	</param>
	///	

	public virtual IEnumerator StopSong(float fadeLength) {
		if(GF.IsNullError(audio, "StopSong: No audio component attached to DCMediaPlayer game object"))
			yield break;

		// Remembered so the volume can be restored after the fade has lowered it.
		float startVol = audio.volume;
		
		if(audio.isPlaying) {
			if(fadeLength > 0) {
				yield return StartCoroutine(GeneralFunctions.getInstance().FadeOutSound(audio, fadeLength));
			}
			// Checked again because the component may be gone after the coroutine has yielded over
			// several frames.
			if(audio != null) {
				if(audio.isPlaying)
					audio.Stop();
				audio.volume = startVol;
			}
		}
	}

	///	<summary>
	///	Gets the current audio source used to playback.
	///	</summary>

	public virtual AudioSource GetAudioSource() {
		return audio;
	}


	///	<summary>
	///	Sets the current audio clip.
	///	</summary>

	public virtual void SetAudioSource(AudioSource audioSource) {
		if(audioSource == null)
			return ;

		if(isSongChosenFromMedia)
			return ;

		currentAudioClip = audioSource.clip;
		audio.clip = currentAudioClip;

		// Any current playback stops at once, without fading, when the clip changes.
		StartCoroutine(StopSong(0));
	}

	///	<summary>
	///	Sets the audio clip.
	///	</summary>
	///	

	public virtual void SetAudioClip(AudioClip ac) {
		
		if(isSongChosenFromMedia)
			return ;
		
		currentAudioClip = ac;
		audio.clip = currentAudioClip;

		StartCoroutine(StopSong(0));
	}
}
