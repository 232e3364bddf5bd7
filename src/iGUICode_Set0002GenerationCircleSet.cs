/*
 * A Unity component that runs the stage screen's iGUI controls through a record cycle: ready,
 * recording, complete, then upload, share or back. Its click handlers switch buttons on and off
 * and hand the work to the StageSet component found on stageSetObject. SceneStarted,
 * RecordingComplete, CheckForShare and LogoShowing set the buttons for each later state. Fonts and
 * sizes are set once, from the first Update, because they are computed from the controls' absolute
 * rects. Awake stores the last awakened instance in a static field, which getInstance returns.
 */
using System;
using UnityEngine;
using iGUI;
using System.Collections;

[Serializable]
public class iGUICode_Set0002GenerationCircleSet : MonoBehaviour
{
	/// <summary>
	/// Holds whichever instance ran Awake last; getInstance returns null until some instance has
	/// awakened.
	/// </summary>
	[NonSerialized]
	private static iGUICode_Set0002GenerationCircleSet instance = null;

	[HideInInspector]
	public iGUIFloatHorizontalSlider floatHorizontalSlider1 = null;
	[HideInInspector]
	public iGUIColorPicker colorPicker1 = null;
	[HideInInspector]
	public iGUIGauge gauge1 = null;
	[HideInInspector]
	public iGUIButton btnRecord = null;
	[HideInInspector]
	public iGUIButton btnBack = null;
	[HideInInspector]
	public iGUIButton btnStop = null;
	[HideInInspector]
	public iGUIButton btnUpload = null;
	[HideInInspector]
	public iGUIRoot root1 = null;
	[HideInInspector]
	public iGUIFloatHorizontalSlider sliderDanceStartTime = null;
	[HideInInspector]
	public iGUILabel lblSongTime = null;
	[HideInInspector]
	public iGUILabel lblOther = null;
	[HideInInspector]
	public iGUIContainer conCheckShare = null;
	[HideInInspector]
	public iGUIButton btnCSDressingRoom = null;
	[HideInInspector]
	public iGUIButton btnCSShareReplay = null;

	public iGUICode_Set0002GenerationCircleSet () : base ()
	{
	}


	public virtual void  Awake ()
	{
		instance = this;
	}


	public static iGUICode_Set0002GenerationCircleSet getInstance ()
	{
		return instance;
	}


	/// <summary>
	/// stageSet is resolved only when stageSetObject is assigned; otherwise it stays null, and
	/// UploadRecording is the only method here that tests for that.
	/// </summary>
	public virtual void  Start ()
	{
		if (stageSetObject) {
			stageSet = (StageSet)stageSetObject.GetComponent (typeof(StageSet));
		}
		this.btnBack.enabled = true;
		this.btnRecord.enabled = true;
		this.btnStop.enabled = false;
		this.btnUpload.enabled = false;
		// Once HideDanceSlider has set the latch, the slider stays off here and in
		// RecordingComplete.
		this.sliderDanceStartTime.enabled = !keepSliderDanceHidden;

		sliderDanceStartTime.value = 0;
	}

	/// <summary>
	/// Shows msg for Duration seconds. After the wait, the label is tested against null through
	/// Unity's object equality in case it was destroyed meanwhile.
	/// </summary>
	public virtual IEnumerator ShowErrorMessage (string msg, float Duration)
	{
		this.lblErrorMessage.label.text = msg;
		this.lblErrorMessage.setEnabled (true);
		yield return new WaitForSeconds(Duration);
		if(this.lblErrorMessage != null)
			this.lblErrorMessage.setEnabled (false);
	}

	/// <summary>
	/// Font sizes come from rendered heights. For example, a 50-pixel-tall slider asks fontBook for
	/// size 20 (0.4 × 50), and its four styles then get fontSize 25 (0.5 × 50).
	/// </summary>
	private void Init()
	{

		if (stageSet != null && lblErrorMessage != null) {
			if (stageSet.gameManager != null) {
				Debug.Log ("StageStart: Font set");
				lblErrorMessage.style.font = stageSet.gameManager.fontStandard;
				// This line runs only when lblErrorMessage is set, and it assumes
				// lblCheckShareMessage is also assigned.
				lblCheckShareMessage.style.font = stageSet.gameManager.fontStandard;
			}
		} else {
			Debug.Log ("StageStart: Font NOT set");
		}

		Rect r = sliderDanceStartTime.getAbsoluteRect ();
		if (stageSet != null && stageSet.gameManager != null) {
			DCFont font = stageSet.gameManager.fontBook.GetClosestFontForSize ((int)(0.4f * (r.yMax - r.yMin)));
			sliderDanceStartTime.sliderStyle.font = font.FontType;
			sliderDanceStartTime.labelStyle.font = font.FontType;
			sliderDanceStartTime.thumbStyle.font = font.FontType;
			sliderDanceStartTime.tipStyle.font = font.FontType;
		}

		// bInit is set before the recording-label sizing, so if a later line throws, Init is not
		// tried again.
		bInit = true;

		// lblRecording takes lblRecordingBase's layout before it is measured; a 40-pixel-tall
		// result gives fontSize 32.
		lblRecording.setPositionAndSize (lblRecordingBase.positionAndSize);
		r = lblRecording.getAbsoluteRect ();
		int rSize = (int)(r.yMax - r.yMin);
		lblRecording.style.fontSize = (int)(rSize * 0.8f);

		r = sliderDanceStartTime.getAbsoluteRect ();
		rSize = (int)(r.yMax - r.yMin);

		sliderDanceStartTime.sliderStyle.fontSize = (int)(rSize * 0.5f);
		sliderDanceStartTime.labelStyle.fontSize = (int)(rSize * 0.5f);
		sliderDanceStartTime.thumbStyle.fontSize = (int)(rSize * 0.5f);
		sliderDanceStartTime.tipStyle.fontSize = (int)(rSize * 0.5f);
	}

	/// <summary>
	/// Makes Update call Init once, on the first frame, after Start.
	/// </summary>
	private bool bInit;

	public virtual void  Update ()
	{
		if (!bInit)
			Init ();
	}


	//  button click functions
	public GameObject stageSetObject;
	private StageSet stageSet;
	public AudioSource audioClick;

	/// <summary>
	/// A one-way latch set by HideDanceSlider. Nothing here clears it.
	/// </summary>
	private bool keepSliderDanceHidden = false;
	private int countBackClick;
	/// <summary>
	/// btnRecord_Click resets this and btnUpload_Click increments it. btnBack_Click passes count
	/// &gt;= 1 to LoadDressingRoom, so it tells whether Upload was pressed since the last recording
	/// began.
	/// </summary>
	private int countUploadButton;

	private void RecordingSign(bool bShow)
	{
		lblRecording.setEnabled (bShow);
		lblRecordingBase.setEnabled (bShow);
	}

	/// <summary>
	/// Reads the animations from btnUpload.onDoubleClick, with index 1 as the start step and index
	/// 0 as the main step, and plays them on btn. With loopNumber 3 it plays start and main once,
	/// then twice more in the loop, giving three pairs. If only one animation is listed, nothing
	/// plays.
	/// </summary>
	private IEnumerator AnimateUploadButton(int loopNumber, iGUIButton  btn)
	{
		Debug.Log ("AnimateUploadButton called");
		if (btnUpload.onDoubleClick.Length > 0) {
			iGUIPositionAndSizeAnimation iGS = (iGUIPositionAndSizeAnimation)btnUpload.onDoubleClick [0];
			iGUIPositionAndSizeAnimation iGSStart = null;
			if (btnUpload.onDoubleClick.Length >= 2)
				iGSStart = (iGUIPositionAndSizeAnimation)btnUpload.onDoubleClick [1];
			if (iGSStart != null) {
				iGSStart.act (btn);
				yield return new WaitForSeconds (iGSStart.time);
				if (iGS != null) {
					iGS.act (btn);
					for (int i = loopNumber - 1; i > 0; i--) {
						yield return new WaitForSeconds (iGS.time);
						if (iGSStart == null)
							yield break;
						iGSStart.act (btn);
						yield return new WaitForSeconds (iGSStart.time);
						if (iGS == null)
							yield break;
						iGS.act (btn);
					}
				}
			}
		}
		yield break;
	}

	public virtual void  HideDanceSlider ()
	{
		sliderDanceStartTime.enabled = false;
		keepSliderDanceHidden = true;
	}
	public virtual void  HideDebug ()
	{
		lblSongTime.enabled = false;
		lblOther.enabled = false;
	}

	/// <summary>
	/// Hides the share prompt, resets both counters, and locks Record, Upload and the slider. It
	/// then waits one frame before StageSet starts the scene and the recording sign appears.
	/// </summary>
	public virtual IEnumerator  btnRecord_Click (iGUIButton caller)
	{
		this.conCheckShare.setEnabled (false);
		countUploadButton = 0;
		countBackClick = 0;
		audioClick.Play ();
		this.btnRecord.setEnabled (false);
		this.btnUpload.setEnabled (false);
		sliderDanceStartTime.setEnabled (false);
		yield return null;
		StartCoroutine (stageSet.StartScene ());
		RecordingSign (true);
	}


	/// <summary>
	/// Sets the recording-state layout: only Back and Stop are usable.
	/// </summary>
	public virtual void  SceneStarted ()
	{
		this.btnRecord.setEnabled (false);
		this.btnBack.setEnabled (true);
		this.btnStop.setEnabled (true);
		this.btnUpload.setEnabled (false);
		this.btnPattern.setEnabled (false);
		sliderDanceStartTime.setEnabled (false);
	}


	/// <summary>
	/// Both coroutines start in the same frame, so LoadDressingRoom is not chained after StopScene.
	/// </summary>
	public virtual IEnumerator  btnBack_Click (iGUIButton caller)
	{
		this.conCheckShare.setEnabled (false);
		countBackClick++;
		audioClick.Play ();
		yield return null;
		StartCoroutine (stageSet.StopScene (true, true));

		StartCoroutine (stageSet.LoadDressingRoom (false, countUploadButton >= 1));
	}

	public virtual IEnumerator  btnPattern_Click (iGUIButton caller)
	{
		this.conCheckShare.setEnabled (false);
		audioClick.Play ();
		yield return null;
		StartCoroutine (stageSet.SetPatternNext ());
	}

	/// <summary>
	/// Stop is disabled before AbortScene so that it cannot be pressed twice.
	/// </summary>
	public virtual IEnumerator  btnStop_Click (iGUIButton caller)
	{
		audioClick.Play ();
		yield return null;
		this.btnStop.setEnabled (false);
		stageSet.AbortScene();
	}

	/// <summary>
	/// Opens the share prompt, whose two buttons lead either to the dressing room or to
	/// UploadRecording.
	/// </summary>
	public virtual void CheckForShare()
	{
		this.conCheckShare.setEnabled(true);
	}

	/// <summary>
	/// Unlike btnBack_Click, this passes false to both StageSet calls and ignores
	/// countUploadButton.
	/// </summary>
	public virtual IEnumerator btnCSDressingRoom_Click (iGUIButton caller)
	{
		audioClick.Play ();
		yield return null;
		this.conCheckShare.setEnabled(false);
		StartCoroutine(stageSet.StopScene(false, false));

		StartCoroutine(stageSet.LoadDressingRoom(false, false));
	}

	/// <summary>
	/// Uploads without incrementing countUploadButton.
	/// </summary>
	public virtual IEnumerator btnCSShareReplay_Click (iGUIButton caller)
	{
		audioClick.Play ();
		yield return null;
		this.conCheckShare.setEnabled(false);
		this.UploadRecording ();
	}

	public virtual void  ShowPlayButton (bool bShow)
	{
		this.btnRecord.setEnabled (bShow);
	}

	/// <summary>
	/// Restores the post-recording layout, then on the next frame hides the recording sign and
	/// plays the upload-button animation three times.
	/// </summary>
	public virtual IEnumerator  RecordingComplete ()
	{
		this.btnUpload.setEnabled (true);
		this.btnStop.setEnabled (false);
		this.btnPattern.setEnabled (true);
		this.btnBack.setEnabled (true);
		this.sliderDanceStartTime.enabled = !keepSliderDanceHidden;
		yield return null;
		RecordingSign (false);
		StartCoroutine (AnimateUploadButton (3, btnUpload));
	}

	public virtual void  LogoShowing ()
	{
		this.btnStop.setEnabled (false);
		this.btnBack.setEnabled (false);
	}

	public virtual IEnumerator  btnUpload_Click (iGUIButton caller)
	{
		this.conCheckShare.setEnabled (false);
		countUploadButton++;
		audioClick.Play ();
		yield return null;
		UploadRecording();
	}

	/// <summary>
	/// The only handler that checks stageSet before use; it does nothing when stageSet is null.
	/// </summary>
	public virtual void  UploadRecording ()
	{
		if (stageSet)
			stageSet.gameManager.UploadRecording ();
	}


	/// <summary>
	/// Sets the slider range to 0..duration; for example, 90 lets the start time run from 0 to 90.
	/// </summary>
	public virtual void  SetSliderDanceStartTime (int duration)
	{
		this.sliderDanceStartTime.max = duration;
		this.sliderDanceStartTime.allowedMax = duration;
		this.sliderDanceStartTime.min = 0;
	}


	public virtual float  GetDanceStartTime ()
	{
		return sliderDanceStartTime.value;
	}



	/// <summary>
	/// Saves the flag that SnowSetEnabled(true, true) returns, clears the exclusive effects, and
	/// then passes that flag back with false as the second argument. This re-applies snow's state
	/// after the others are cleared. Strobe, fireworks, smoke and confetti follow the same three
	/// steps.
	/// </summary>
	public virtual void btnSnow_Click (iGUIButton caller)
	{
		bool enabled = this.stageSet.SnowSetEnabled(true, true);
		this.stageSet.DisableExclusiveEffects();
		this.stageSet.SnowSetEnabled(enabled, false);
	}
	
	public virtual void btnStrobe_Click (iGUIButton caller)
	{
		bool enabled = this.stageSet.LightStrobeSetEnabled(true, true);
		this.stageSet.DisableExclusiveEffects();
		this.stageSet.LightStrobeSetEnabled(enabled, false);
	}
	
	public virtual void btnFireworks_Click (iGUIButton caller)
	{
		bool enabled = this.stageSet.FireworksSetEnabled(true, true);
		this.stageSet.DisableExclusiveEffects();
		this.stageSet.FireworksSetEnabled(enabled, false);
	}
	
	public virtual void btnSmoke_Click (iGUIButton caller)
	{
		bool enabled = this.stageSet.SmokeSetEnabled(true, true);
		this.stageSet.DisableExclusiveEffects();
		this.stageSet.SmokeSetEnabled(enabled, false);
	}
	
	public virtual void btnConfetti_Click (iGUIButton caller)
	{
		bool enabled = this.stageSet.ConfettiSetEnabled(true, true);
		this.stageSet.DisableExclusiveEffects();
		this.stageSet.ConfettiSetEnabled(enabled, false);
	}
	
	/// <summary>
	/// Fire flare skips DisableExclusiveEffects, so it leaves the other effects as they are.
	/// </summary>
	public virtual void btnFireFlare_Click (iGUIButton caller)
	{
		this.stageSet.TriggerFireFlare();
	}

	public virtual void Main ()
	{
	}

	[HideInInspector]
	public iGUIButton btnStrobe = null;
	[HideInInspector]
	public iGUIButton btnSnow = null;
	[HideInInspector]
	public iGUIButton btnFireworks = null;
	[HideInInspector]
	public iGUIButton btnSmoke = null;
	[HideInInspector]
	public iGUIButton btnConfetti = null;
	[HideInInspector]
	public iGUIButton btnFireFlare = null;
	[HideInInspector]
	public iGUILabel lblErrorMessage = null;
	[HideInInspector]
	public iGUILabel lblRecording = null;
	[HideInInspector]
	public iGUILabel lblRecordingBase = null;
	[HideInInspector]
	public iGUIButton btnPattern = null;
	[HideInInspector]
	public iGUILabel lblCheckShareMessage = null;
}
