/*
 * A Unity component that drives the iGUI dressing-room screen. Start hides both main containers,
 * sizes the toolbars and the bottom bar from the screen size, picks fonts and places labels next
 * to their buttons. Update reveals the dressing room after a delay and reacts to each change of
 * main.photoSelection.photoMode. Click handlers toggle pop-up containers, which are mutually
 * exclusive through HideAllScrollViewContainers, and pass actions on to main.dressingRoomCode,
 * main.photoSelection and main.gameManager. Finger-gesture callbacks check whether the touch is
 * inside an enabled container before they zoom, move the camera or hit-test the model.
 */
using UnityEngine;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityScript.Lang;

[Serializable]
public class iGUICode_DressingRoom : MonoBehaviour {
	public MainController main;
	/// <summary>
	/// Seconds after Start before Update enables conDressingRoom.
	/// </summary>
	public float delayDressingRoomGUI;
	/// <summary>
	/// Set in Start rather than Awake, so the reveal delay is measured from Start.
	/// </summary>
	private float awakeTime;
	/// <summary>
	/// Stays true until the delayed reveal fires, so Update enables conDressingRoom only once.
	/// </summary>
	private bool bIntroPlaying;
	public AudioSource audioClick;
	/// <summary>
	/// The photo mode that UpdateByPhotoMode last handled; it acts only when the current mode
	/// differs from this value.
	/// </summary>
	private PhotoMode prevPhotoMode;
	private GeneralFunctions generalFunction;
	private Texture2D imageSnapshot;
	public DCScrollView iDCSVOutfitsBlondie;
	public DCScrollView iDCSVOutfitsHGuy;
	public DCScrollView iDCSVHairStyleHGuy;
	public DCScrollView iDCSVMessageType;
	public DCScrollView iDCSVHairStyleBlondie;
	/// <summary>
	/// Indexed by the integer value of SceneType: SetMessageFromIndex reads a slot and
	/// btnMessageDone_Click writes the edited text back into it.
	/// </summary>
	public string[] messagesDefault;
	public Texture2D ImageMaleButton;
	public Texture2D ImageFemaleButton;
	public ImageBlend imageBlend;
	public string TextFieldCharacterNameDefault;
	/// <summary>
	/// Copied from conOutfits.enabled in LateUpdate. CleanUpDialogs closes conOutfits only if it
	/// was also enabled at the end of the previous frame, so a container opened during the current
	/// frame is not shut by the same tap.
	/// </summary>
	private bool bConOutfitsEnabledPrev;
	private bool bShowHelp;
	/// <summary>
	/// Set in FingerGestureOnDragBegin. It decides whether FingerGestureOnDragEnd reports a model
	/// drag.
	/// </summary>
	private bool bModelHit;
	/// <summary>
	/// Fraction of a label's pixel height used to choose a font size, e.g. 40 px × 0.8 gives a
	/// request for 32.
	/// </summary>
	public float fontSizeFactor;
	/// <summary>
	/// Sum of drag deltas since the first DragBegin of the current drag.
	/// </summary>
	private Vector2 cumFingerDrag;
	[NonSerialized]
	static iGUICode_DressingRoom instance;
	[HideInInspector]
	public iGUI.iGUICheckboxGroup checkboxGroup1;
	[HideInInspector]
	public iGUI.iGUIImage image1;
	[HideInInspector]
	public iGUI.iGUIDropDownList dropDownList1;
	[HideInInspector]
	public iGUI.iGUILabel label1;
	[HideInInspector]
	public iGUI.iGUIListBox listBox1;
	[HideInInspector]
	public iGUI.iGUIPanel panel2;
	[HideInInspector]
	public iGUI.iGUITextarea textarea1;
	[HideInInspector]
	public iGUI.iGUITextfield textfield1;
	[HideInInspector]
	public iGUI.iGUIPanel panel1;
	[HideInInspector]
	public iGUI.iGUIButton button1;
	[HideInInspector]
	public iGUI.iGUIContainer container1;
	[HideInInspector]
	public iGUI.iGUIRoot root1;
	[HideInInspector]
	public iGUI.iGUIContainer conVertLeft;
	[HideInInspector]
	public iGUI.iGUIContainer conVertRight;
	[HideInInspector]
	public iGUI.iGUIContainer conDressingRoom;
	[HideInInspector]
	public iGUI.iGUIContainer conPhotoshop;
	[HideInInspector]
	public iGUI.iGUIPanel panelPhotoshop;
	[HideInInspector]
	public iGUI.iGUIImage imagePhoto;
	[HideInInspector]
	public iGUI.iGUIImage imageMask;
	[HideInInspector]
	public iGUI.iGUIContainer conSelectPhotoSource;
	[HideInInspector]
	public iGUI.iGUIButton btnAddCharacter;
	[HideInInspector]
	public iGUI.iGUIButton btnDelete;
	[HideInInspector]
	public iGUI.iGUIButton btnOutfit;
	[HideInInspector]
	public iGUI.iGUIButton btnSelectMessage;
	[HideInInspector]
	public iGUI.iGUIButton btnHair;
	[HideInInspector]
	public iGUI.iGUIButton btnMale;
	[HideInInspector]
	public iGUI.iGUIScrollView svHairBlondie;
	[HideInInspector]
	public iGUI.iGUIScrollView svHairHGuy;
	[HideInInspector]
	public iGUI.iGUIContainer conHorzBottom;
	[HideInInspector]
	public iGUI.iGUIContainer conHorzTop;
	[HideInInspector]
	public iGUI.iGUIContainer conOutfits;
	[HideInInspector]
	public iGUI.iGUIScrollView svMessageType;
	[HideInInspector]
	public iGUI.iGUIScrollView svOutfitsBlondie;
	[HideInInspector]
	public iGUI.iGUIScrollView svOutfitsHGuy;
	[HideInInspector]
	public iGUI.iGUIScrollView svDanceMoves;
	[HideInInspector]
	public iGUI.iGUITextfield txtCharacterName;
	[HideInInspector]
	public iGUI.iGUITextarea txtAreaMessage;
	[HideInInspector]
	public iGUI.iGUIButton btnSelectDance;
	[HideInInspector]
	public iGUI.iGUIContainer conListBox;
	[HideInInspector]
	public iGUI.iGUIContainer conDanceSet;
	[HideInInspector]
	public iGUI.iGUIScrollView svDanceSet;
	[HideInInspector]
	public iGUI.iGUIContainer conAddCharacter;
	[HideInInspector]
	public iGUI.iGUIContainer conUtility;
	[HideInInspector]
	public iGUI.iGUIScrollView svCharacters;
	[HideInInspector]
	public iGUI.iGUIPanel pnlCharacters;
	[HideInInspector]
	public iGUI.iGUIPanel pnlMessage;
	[HideInInspector]
	public iGUI.iGUICheckboxGroup chkBoxVideo;
	[HideInInspector]
	public iGUI.iGUIButton btnSelectMusic;
	[HideInInspector]
	public iGUI.iGUIButton btnSelectScene;
	[HideInInspector]
	public iGUI.iGUIButton btnMuteOff;
	[HideInInspector]
	public iGUI.iGUIButton btnMuteOn;
	[HideInInspector]
	public iGUI.iGUIButton btnCancelPhotoshop;
	[HideInInspector]
	public iGUI.iGUIButton btnFromCamera;
	[HideInInspector]
	public iGUI.iGUIButton btnRemoveCharacter;
	[HideInInspector]
	public iGUI.iGUILabel lblDelChar;
	[HideInInspector]
	public iGUI.iGUILabel lblMale;
	[HideInInspector]
	public iGUI.iGUIButton btnSelectPhoto;
	[HideInInspector]
	public iGUI.iGUIButton btnAccept;
	[HideInInspector]
	public iGUI.iGUILabel lblSelectPhoto;
	[HideInInspector]
	public iGUI.iGUILabel lblHair;
	[HideInInspector]
	public iGUI.iGUILabel lblOutfit;
	[HideInInspector]
	public iGUI.iGUILabel lblDance;
	[HideInInspector]
	public iGUI.iGUILabel lblMessage;
	[HideInInspector]
	public iGUI.iGUILabel lblDanceSet;
	[HideInInspector]
	public iGUI.iGUILabel lblMusic;
	[HideInInspector]
	public iGUI.iGUILabel lblPlay;
	[HideInInspector]
	public iGUI.iGUILabel lblAddChar;
	[HideInInspector]
	public iGUI.iGUILabel lblAdjustFace;
	[HideInInspector]
	public iGUI.iGUIButton btnPlayScene;
	[HideInInspector]
	public iGUI.iGUIButton btnHelp;
	[HideInInspector]
	public iGUI.iGUIContainer conHelp;
	[HideInInspector]
	public iGUI.iGUITextarea txtMessage;
	[HideInInspector]
	public iGUI.iGUILabel lblErrorMessage;
	/// <summary>
	/// True until the first DragBegin of a drag and reset by DragEnd, so the start position is
	/// captured once per drag even if DragBegin fires more than once.
	/// </summary>
	private bool bInitDragBegin;
	private Vector2 onDragStartPos;
	/// <summary>
	/// Sets field defaults. Unity's serialized inspector values can replace the public ones after
	/// construction.
	/// </summary>
	public iGUICode_DressingRoom() {
		bIntroPlaying = true;
		prevPhotoMode = PhotoMode.None;
		TextFieldCharacterNameDefault = "Enter name";
		fontSizeFactor = 0.8F;
		cumFingerDrag = new Vector2(0, 0);
		bInitDragBegin = true;
	}
	public virtual void  Awake (){
		// The last instance to run Awake becomes the one returned by getInstance. Before any Awake
		// runs, getInstance returns null.
		instance = this;
	}
	public static iGUICode_DressingRoom getInstance (){
		return instance;
	}
	/// <summary>
	/// Option 0 switches shadows and option 1 switches reflections. Each one receives whether its
	/// option is now selected. Other indices are ignored.
	/// </summary>
	public virtual void  chkBoxVideo_ValueChange ( iGUI.iGUICheckboxGroup caller  ){
		Debug.Log("chkBoxVideo_OnValueChange");
		int i  =  caller.lastChangedIndex;
		if( i  ==  0 ) {
			main.dressingRoomCode.ShowShadows(caller.selectedOptions.Contains(caller.optionList[0]));
		} else {
			if( i  ==  1 ) {
				main.dressingRoomCode.ShowReflections(caller.selectedOptions.Contains(caller.optionList[1]));
			}
		}
	}
	/// <summary>
	/// Uses the help button's onDoubleClick actions as storage for two animations: entry [1] is
	/// played first and entry [0] second, with a wait for each animation's time in between. With
	/// fewer than two entries nothing happens.
	/// </summary>
	public virtual IEnumerator  AnimateHelpButton ( int loopNumber  ){
		if( btnHelp.onDoubleClick.Length  <=  0 ) {
			yield break;
		}
		iGUI.iGUIPositionAndSizeAnimation iGS  =  (iGUI.iGUIPositionAndSizeAnimation)btnHelp.onDoubleClick[0];
		iGUI.iGUIPositionAndSizeAnimation iGSStart  =  null;
		if( btnHelp.onDoubleClick.Length  >=  2 ) {
			iGSStart  =  (iGUI.iGUIPositionAndSizeAnimation)btnHelp.onDoubleClick[1];
		}
		if( iGSStart  ==  null ) {
			yield break;
		}
		iGSStart.act(btnHelp);
		yield return new WaitForSeconds(iGSStart.time);
		if( iGS  ==  null ) {
			yield break;
		}
		iGS.act(btnHelp);
		// The first pair has already played, so loopNumber 3 runs this loop twice, for three pairs
		// in total.
		int i  =  loopNumber - 1;
		while( i  >  0 ) {
			yield return new WaitForSeconds(iGS.time);
			if( iGSStart  ==  null ) {
				yield break;
			}
			iGSStart.act(btnHelp);
			yield return new WaitForSeconds(iGSStart.time);
			if( iGS  ==  null ) {
				yield break;
			}
			iGS.act(btnHelp);
			i--;
		}
	}
	public virtual void  Start (){
		awakeTime = Time.time;
		// Both containers start disabled and transparent. Update enables conDressingRoom once
		// delayDressingRoomGUI has passed.
		conDressingRoom.setEnabled(false);
		conDressingRoom.setOpacity(0);
		conPhotoshop.setEnabled(false);
		conPhotoshop.setOpacity(0);
		// Gives the mask the same width-to-height ratio as its texture.
		imageMask.setAspectRatio((1F*imageMask.image.width/imageMask.image.height));
		generalFunction = GeneralFunctions.getInstance();
		// Outfit scroll views report a string name and hair scroll views report the button, so the
		// two kinds use different callback fields.
		iDCSVOutfitsBlondie.OnClick_CallerString = btnOutfitsCharacter_Click;
		iDCSVOutfitsHGuy.OnClick_CallerString = btnOutfitsCharacter_Click;
		iDCSVHairStyleBlondie.OnClick = btnHairStyleCharacter_Click;
		iDCSVHairStyleHGuy.OnClick = btnHairStyleCharacter_Click;
		txtCharacterName.value = TextFieldCharacterNameDefault;
		ConfigureContainers();
		RefreshButtonMale();
		// Label placement reads absolute rects, so it runs after the container sizing.
		ConfigureHelpAndMessageLabels();
		ConfigureInterfaceByDevice();
		bool bMuted  =  main.gameManager.IsGameMuted();
		// Exactly one mute button is enabled: btnMuteOn while the game is muted and btnMuteOff
		// otherwise.
		btnMuteOn.enabled = bMuted;
		btnMuteOff.enabled = !bMuted;
	}
	void  ConfigureInterfaceByDevice (){
		btnSelectMusic.enabled = false;
	}
	/// <summary>
	/// Works in fractions of the screen. The bottom bar's pixel height is 85% of a toolbar's pixel
	/// width, and its width fits four square character slots plus margins and padding.
	/// </summary>
	void  ConfigureContainers (){
		float screenAspect  =  (1F*Screen.width/Screen.height);
		float horzPanelWidthHeightScale  =  0.85F;
		ResizeVerticalToolbars();
		svCharacters.itemsMargin.left = 2;
		svCharacters.itemsMargin.right = 2;
		svCharacters.itemsMargin.top = 0;
		svCharacters.itemsMargin.bottom = 0;
		// Example: on a 1920×1080 screen with a toolbar width of 0.10125, height = 0.10125 × 1.778
		// × 0.85 ≈ 0.153, which is about 165 px, i.e. 85% of the 194.4 px toolbar width.
		float height  =  conVertLeft.positionAndSize.width*screenAspect*horzPanelWidthHeightScale;
		conHorzBottom.setHeight(height);
		Rect conHorzBottomAbsoluteRect  =  conHorzBottom.getAbsoluteRect();
		// Share of the bar height left after the panel's top and bottom padding, e.g. (165 − 20) /
		// 165 ≈ 0.88.
		float panelScale  =  ( 1F*conHorzBottomAbsoluteRect.height - ( pnlCharacters.padding.top + pnlCharacters.padding.bottom ) ) / ( 1F*conHorzBottomAbsoluteRect.height );
		// Horizontal margins of four items plus the panel's side padding, as a fraction of screen
		// width.
		float panelCharactersBorders  =  1F*( 4F*( svCharacters.itemsMargin.left + svCharacters.itemsMargin.right ) + pnlCharacters.padding.left + pnlCharacters.padding.right )/( 1F*Screen.width );
		// Slot height × 4 is a width measured in height units. Dividing by the aspect ratio
		// converts it to a fraction of screen width.
		conHorzBottom.setWidth((((conHorzBottom.positionAndSize.height*panelScale*4)/screenAspect) + panelCharactersBorders));
		Rect absRect  =  conHorzBottom.getAbsoluteRect();
		// absRect.height / 0.85 equals one toolbar width in pixels. Moving half of that above the
		// bar's centre centres conAddCharacter, which is one toolbar width tall, on the bar.
		conAddCharacter.setPosition(new Vector2(0, absRect.center.y - absRect.height/(horzPanelWidthHeightScale*2)));
	}
	/// <summary>
	/// Each vertical toolbar is one fifth as wide as its pixel height. Example: 1080 px × 0.9 / 5 =
	/// 194.4 px, and 194.4 / 1920 ≈ 0.101 of screen width.
	/// </summary>
	void  ResizeVerticalToolbars (){
		float screenWidth  =  Screen.width;
		float screenHeight  =  Screen.height;
		float conVertLeftPosHeight  =  conVertLeft.positionAndSize.height;
		float verticalPanelWidth  =  ( screenHeight*conVertLeftPosHeight )/5;
		float verticalPanelWidthScreen  =  verticalPanelWidth/screenWidth;
		conVertLeft.setWidth(verticalPanelWidthScreen);
		conVertRight.setWidth(verticalPanelWidthScreen);
		// conAddCharacter is two toolbar widths wide and one toolbar width tall.
		float conAddCharacterWidth  =  ( verticalPanelWidth * 2 )/screenWidth;
		float conAddCharacterHeight  =  verticalPanelWidth/screenHeight;
		conAddCharacter.setWidth(conAddCharacterWidth);
		conAddCharacter.setHeight(conAddCharacterHeight);
	}
	/// <summary>
	/// Chooses one standard font from lblMale's pixel height and shares it with
	/// gameManager.fontStandard. Labels go to the right of left-column buttons and to the left of
	/// right-column buttons, vertically centred on each button.
	/// </summary>
	void  ConfigureHelpAndMessageLabels (){
		Rect absRect  =  lblMale.getAbsoluteRect();
		int height  =  ( int )(absRect.yMax - absRect.yMin);
		// lblMale's width is used as the offset for every right-column label.
		int strWidth  =  ( int )(absRect.xMax - absRect.xMin);
		DCFont font  =  main.gameManager.fontBook.GetClosestFontForSize(((int)(fontSizeFactor*height)));
		int fontSize  =  ( int )(txtMessage.getAbsoluteRect().yMax - txtMessage.getAbsoluteRect().yMin);
		// The message font uses a quarter of the text area's height, e.g. 200 px × 0.8 / 4 = 40.
		DCFont fontMsg  =  main.gameManager.fontBook.GetClosestFontForSize(((int)(fontSizeFactor*fontSize/4)));
		txtMessage.style.font = fontMsg.FontType;
		// The smaller of 5% of the panel's pixel width and 80% of its top padding.
		DCFont fontMsgPanel  =  main.gameManager.fontBook.GetClosestFontForSize(((int)Mathf.Min(0.05F*pnlMessage.positionAndSize.width*Screen.width, 0.8F*pnlMessage.padding.top)));
		pnlMessage.style.font = fontMsgPanel.FontType;
		main.gameManager.fontStandard = font.FontType;
		lblErrorMessage.style.font = font.FontType;
		absRect = btnMale.getAbsoluteRect();
		lblMale.setPosition(new Vector2(absRect.xMax,(absRect.center.y - height/2)));
		lblMale.style.font = font.FontType;
		absRect = btnSelectPhoto.getAbsoluteRect();
		lblSelectPhoto.setPosition(new Vector2(absRect.xMax,(absRect.center.y - height/2)));
		lblSelectPhoto.style.font = font.FontType;
		absRect = btnOutfit.getAbsoluteRect();
		lblOutfit.setPosition(new Vector2(absRect.xMax,(absRect.center.y - height/2)));
		lblOutfit.style.font = font.FontType;
		absRect = btnHair.getAbsoluteRect();
		lblHair.setPosition(new Vector2(absRect.xMax,(absRect.center.y - height/2)));
		lblHair.style.font = font.FontType;
		absRect = btnSelectDance.getAbsoluteRect();
		lblDance.setPosition(new Vector2(absRect.xMax,(absRect.center.y - height/2)));
		lblDance.style.font = font.FontType;
		absRect = btnSelectMessage.getAbsoluteRect();
		lblMessage.setPosition(new Vector2(absRect.xMin - strWidth,(absRect.center.y - height/2)));
		lblMessage.style.font = font.FontType;
		absRect = btnSelectScene.getAbsoluteRect();
		lblDanceSet.setPosition(new Vector2(absRect.xMin - strWidth,(absRect.center.y - height/2)));
		lblDanceSet.style.font = font.FontType;
		absRect = btnSelectMusic.getAbsoluteRect();
		lblMusic.setPosition(new Vector2(absRect.xMin - strWidth,(absRect.center.y - height/2)));
		lblMusic.style.font = font.FontType;
		absRect = btnPlayScene.getAbsoluteRect();
		lblPlay.setPosition(new Vector2(absRect.xMin - strWidth,(absRect.center.y - height/2)));
		lblPlay.style.font = font.FontType;
		absRect = lblAddChar.getAbsoluteRect();
		// From here strWidth holds lblAddChar's width, which centres both the add label and the
		// delete label above their buttons.
		strWidth = ( int )(absRect.xMax - absRect.xMin);
		absRect = btnAddCharacter.getAbsoluteRect();
		float xPos  =  absRect.center.x - strWidth/2f;
		Debug.Log("Label xPos = " + xPos + " " + absRect.center.x + " " + strWidth);
		// The x position is kept at least 2 so the label does not start off the left edge.
		lblAddChar.setPosition(new Vector2(Mathf.Max(absRect.center.x - strWidth/2f, 2f),(absRect.yMin - height*0.8F)));
		lblAddChar.style.font = font.FontType;
		absRect = btnRemoveCharacter.getAbsoluteRect();
		lblDelChar.setPosition(new Vector2(absRect.center.x - strWidth/2f,(absRect.yMin - height*0.8F)));
		lblDelChar.style.font = font.FontType;
		lblAdjustFace.style.font = font.FontType;
	}
	/// <summary>
	/// The reveal happens once, when the delay has elapsed and conDressingRoom is still disabled.
	/// The photo-mode check runs every frame.
	/// </summary>
	public virtual void  Update (){
		if( ( awakeTime + delayDressingRoomGUI ) <= Time.time && !conDressingRoom.enabled && bIntroPlaying ) {
			conDressingRoom.setEnabled(true);
			bIntroPlaying = false;
		}
		UpdateByPhotoMode();
	}
	public virtual void  LateUpdate (){
		// Runs after every Update handler, so CleanUpDialogs sees the state from the end of the
		// previous frame.
		bConOutfitsEnabledPrev = conOutfits.enabled;
	}
	/// <summary>
	/// Acts only on a change of mode. None restores the dressing room, PhotoSelected shows the
	/// chosen picture with the mask, and Snapshot applies the snapshot to the character and then
	/// sets the mode to None. Because prevPhotoMode records Snapshot, the next frame sees a change
	/// to None and restores the dressing room.
	/// </summary>
	public virtual void  UpdateByPhotoMode (){
		PhotoMode photoMode  =  main.photoSelection.photoMode;
		if( prevPhotoMode  ==  photoMode ) {
			return;
		}
		if( photoMode  ==  PhotoMode.None ) {
			conPhotoshop.setEnabled(false);
			conDressingRoom.setEnabled(true);
			ShowPhoto(false);
		} else {
			if( photoMode  ==  PhotoMode.PhotoSelected ) {
				ShowPhoto(true);
			} else {
				if( photoMode  ==  PhotoMode.Snapshot ) {
					imagePhoto.image = main.photoSelection.GetSnapshotTexture();
					imageMask.setEnabled(false);
					main.dressingRoomCode.UpdateCharacterPhoto(main.photoSelection.GetSnapshotTexture(),main.photoSelection.modalColor);
					main.photoSelection.photoMode = PhotoMode.None;
				}
			}
		}
		prevPhotoMode = photoMode;
	}
	/// <summary>
	/// Shows either the photo, mask and adjust hint, or the source picker, never both.
	/// </summary>
	public virtual void  ShowPhoto ( bool bShow  ){
		imagePhoto.setEnabled(bShow);
		conSelectPhotoSource.setEnabled(!bShow);
		imageMask.setEnabled(bShow);
		lblAdjustFace.setEnabled(bShow);
		if( bShow ) {
			imagePhoto.image = main.photoSelection.GetImageTexture();
			// Sets the image's aspect ratio from the texture's own width and height.
			float aspect  =  (1F*imagePhoto.image.width/imagePhoto.image.height);
			imagePhoto.setAspectRatio(aspect);
		}
	}
	public virtual void  SetEnabledConDanceSet ( bool bEnabled  ){
		conDanceSet.setEnabled(bEnabled);
	}
	public virtual void  btnRemoveCharacter_Click ( iGUI.iGUIButton caller  ){
		main.dressingRoomCode.RemoveCharacter();
	}
	public virtual void  btnOutfitsCharacter_Click ( string caller  ){
		// The first 10 characters name the outfit and the full string selects the palette, so
		// caller must be at least 10 characters long.
		string charName  =  caller.Substring(0, 10);
		Debug.Log("btnOutfitsCharacter_Click outfitName=" + charName);
		Debug.Log("btnOutfitsCharacter_Click caller=" + caller);
		main.dressingRoomCode.SetCharacterOutfit(charName);
		main.dressingRoomCode.SetCharacterOutfitPalette(caller);
		main.dressingRoomCode.PlayNextClothingAnimation();
	}
	public virtual void  btnHelp_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		// Closes any open container first, then flips the help state.
		HideAllScrollViewContainers();
		ShowHelp(!bShowHelp,false);
	}
	/// <summary>
	/// Coroutine that shows msg for Duration seconds. The label is checked again after the wait
	/// because a destroyed Unity object compares equal to null.
	/// </summary>
	public virtual IEnumerator  ShowErrorMessage ( string msg , float Duration  ){
		lblErrorMessage.label.text = msg;
		lblErrorMessage.setEnabled(true);
		yield return new WaitForSeconds(Duration);
		if( lblErrorMessage  !=  null ) {
			lblErrorMessage.setEnabled(false);
		}
	}
	public virtual void  ShowHelp ( bool bShow , bool bPlayAnim  ){
		bShowHelp = bShow;
		if( bPlayAnim ) {
			// Three rounds of the two-step button animation, as traced in AnimateHelpButton.
			StartCoroutine_Auto(AnimateHelpButton(3));
		}
		conHelp.setEnabled(bShowHelp);
		lblMusic.enabled = false;
	}
	public virtual void  btnMuteOn_Click ( iGUI.iGUIButton caller  ){
		// btnMuteOn is the button shown while muted, so clicking it unmutes and swaps which button
		// is visible.
		main.dressingRoomCode.Mute(false);
		caller.enabled = false;
		btnMuteOff.enabled = true;
	}
	public virtual void  btnMuteOff_Click ( iGUI.iGUIButton caller  ){
		main.dressingRoomCode.Mute(true);
		caller.enabled = false;
		btnMuteOn.enabled = true;
	}
	public virtual void  SetMuteState ( bool bOn  ){
		// bOn true shows btnMuteOn, the same button Start shows when the game is muted.
		btnMuteOn.enabled = bOn;
		btnMuteOff.enabled = !bOn;
	}
	public virtual void  btnSelectMusic_Click ( iGUI.iGUIButton caller  ){
		StartCoroutine_Auto(main.dressingRoomCode.PlayIdleAnimation());
	}
	public virtual void  SongWasChosen (){
		main.gameManager.sliderValue = 0;
	}
	public virtual void  btnHairStyleCharacter_Click ( iGUI.iGUIButton caller  ){
		// Same scheme as outfits, with an 8-character prefix naming the hair style, so the button
		// name must be at least 8 characters long.
		string charName  =  caller.name.Substring(0, 8);
		main.dressingRoomCode.SetCharacterHairStyle(charName);
		main.dressingRoomCode.SetCharacterHairPalette(caller.name);
	}
	public virtual void  FingerGestureOnDoubleTap ( Vector2 fingerPos  ){
	}
	public virtual void  FingerGestureOnTwoFingerDragMove ( Vector2 fingerPos1 , Vector2 fingerPos2  ){
		// The camera follows the midpoint between the two fingers.
		Vector2 fingerPos  =  (fingerPos1 + fingerPos2) * 0.5F;
		main.dressingRoomCode.MoveCamera(fingerPos);
	}
	public virtual void  FingerGestureOnPinchMove ( Vector2 fingerPos1 , Vector2 fingerPos2 , float delta  ){
		Vector2 screenPos  =  (fingerPos1 + fingerPos2) * 0.5F;
		// Zoom is applied only outside the panels and only when no photo flow is active.
		if( !IsInAnyContainer(screenPos) && main.photoSelection.photoMode  ==  PhotoMode.None ) {
			main.dressingRoomCode.Zoom(screenPos,delta);
		}
	}
	/// <summary>
	/// Input positions have their origin at the bottom left, while GUI rects have theirs at the top
	/// left, so y is flipped: on a 1080 px screen, y 100 becomes 980. Only enabled containers count
	/// as hits.
	/// </summary>
	bool  IsInAnyContainer ( Vector2 fingerPos  ){
		Vector2 guiPos  =  new Vector2(fingerPos.x,Screen.height - fingerPos.y);
		bool bInContainer  =  conOutfits.enabled && conOutfits.getAbsoluteRect().Contains(guiPos);
		bInContainer = bInContainer || ( conDanceSet.enabled && conDanceSet.getAbsoluteRect().Contains(guiPos) );
		bInContainer = bInContainer || ( conOutfits.enabled && conOutfits.getAbsoluteRect().Contains(guiPos) );
		bInContainer = bInContainer || ( conHorzBottom.enabled && conHorzBottom.getAbsoluteRect().Contains(guiPos) );
		bInContainer = bInContainer || ( conListBox.enabled && conListBox.getAbsoluteRect().Contains(guiPos) );
		bInContainer = bInContainer || ( conVertRight.enabled && conVertRight.getAbsoluteRect().Contains(guiPos) );
		bInContainer = bInContainer || ( conVertLeft.enabled && conVertLeft.getAbsoluteRect().Contains(guiPos) );
		return bInContainer;
	}
	public virtual void  FingerGestureOnTap ( Vector2 fingerPos  ){
		// Dialogs close first. A tap outside the message panel closes it and can then reach the
		// model in the same tap.
		CleanUpDialogs(fingerPos);
		if( main.photoSelection.photoMode  ==  PhotoMode.None && !IsInAnyContainer(fingerPos) && !pnlMessage.enabled ) {
			main.dressingRoomCode.ModelHit(fingerPos);
		}
	}
	public virtual void  txtMessage_Focus ( iGUI.iGUITextarea caller  ){
		// Clears this placeholder text when the field gets focus.
		if( txtMessage.value  ==  "enter a group name" ) {
			txtMessage.value = string.Empty;
		}
	}
	public virtual void  FingerGestureOnDragEnd ( Vector2 fingerPos  ){
		if( bModelHit ) {
			// Passes true when the finger ended to the right of where the drag began.
			main.dressingRoomCode.ModelDragEnd(((onDragStartPos.x - fingerPos.x) < 0));
			Debug.Log("------FingerGestureOnDragEnd fingerPos=" + fingerPos + " cumFingerDrag=" + cumFingerDrag + " onDragStartPos=" + onDragStartPos);
		}
		bModelHit = false;
		// Clears the drag state so the next DragBegin records a new start position.
		bInitDragBegin = true;
	}
	public virtual void  FingerGestureOnDragMove ( Vector2 fingerPos , Vector2 delta  ){
		cumFingerDrag += delta;
	}
	public virtual void  FingerGestureOnDragBegin ( Vector2 fingerPos , Vector2 startPos  ){
		// The drag counts as a model drag only if it starts outside every enabled container, no
		// photo flow is active and the message panel is closed.
		bModelHit = !IsInAnyContainer(fingerPos);
		main.dressingRoomCode.IsCurrentModelHit(fingerPos);
		bModelHit = bModelHit && main.photoSelection.photoMode  ==  PhotoMode.None && !pnlMessage.enabled;
		Debug.Log("------FingerGestureOnDragBegin fingerPos=" + fingerPos);
		if( bInitDragBegin ) {
			cumFingerDrag = new Vector2(0, 0);
			onDragStartPos = fingerPos;
			bInitDragBegin = false;
		}
	}
	/// <summary>
	/// Each block closes one pop-up unless the tap is inside it or on a button that opens it. Help
	/// closes on any tap except one on the help button.
	/// </summary>
	public virtual void  CleanUpDialogs ( Vector2 fingerPos  ){
		Vector2 guiPos  =  new Vector2(fingerPos.x,Screen.height - fingerPos.y);
		// The outfit container shares its area with hair and message content, so taps on any of
		// those three buttons leave it open.
		if( !conOutfits.getAbsoluteRect().Contains(guiPos) && conOutfits.enabled && conOutfits.enabled  ==  bConOutfitsEnabledPrev ) {
			if( !btnOutfit.getAbsoluteRect().Contains(guiPos) ) {
				if( !btnSelectMessage.getAbsoluteRect().Contains(guiPos) ) {
					if( !btnHair.getAbsoluteRect().Contains(guiPos) ) {
						conOutfits.setEnabled(false);
					}
				}
			}
		}
		if( !conListBox.getAbsoluteRect().Contains(guiPos) ) {
			if( !btnSelectDance.getAbsoluteRect().Contains(guiPos) ) {
				conListBox.setEnabled(false);
			}
		}
		if( !conOutfits.getAbsoluteRect().Contains(guiPos) && conOutfits.enabled ) {
			if( !btnSelectMessage.getAbsoluteRect().Contains(guiPos) ) {
				if( !pnlMessage.getAbsoluteRect().Contains(guiPos) ) {
					pnlMessage.setEnabled(false);
				}
			}
		}
		if( !btnHelp.getAbsoluteRect().Contains(guiPos) ) {
			conHelp.setEnabled(false);
			bShowHelp = false;
		}
		if( !btnSelectMessage.getAbsoluteRect().Contains(guiPos) ) {
			if( !pnlMessage.getAbsoluteRect().Contains(guiPos) ) {
				pnlMessage.setEnabled(false);
				// Also clears the keyboard-active flag when the message panel is closed.
				iGUI.iGUIRoot.isiPhoneKeyboardActive = false;
			}
		}
	}
	public virtual IEnumerator  btnAddCharacter_Click ( iGUI.iGUIButton caller  ){
		// Does nothing once the scene already holds the maximum number of characters.
		if( main.GetCharactersSceneCount() >= main.GetCharactersSceneMax() ) {
			yield break;
		}
		audioClick.Play();
		// The character is added after the current frame has finished.
		yield return new WaitForEndOfFrame();
		main.dressingRoomCode.AddNewCharacter();
	}
	public virtual IEnumerator  showActivityView (){
		yield break;
	}
	public virtual IEnumerator  hideActivityView (){
		yield break;
	}
	/// <summary>
	/// Hides only the scroll views. Their containers keep their state.
	/// </summary>
	public virtual void  HideAllScrollViews (){
		svMessageType.setEnabled(false);
		svOutfitsBlondie.setEnabled(false);
		svOutfitsHGuy.setEnabled(false);
		svHairBlondie.setEnabled(false);
		svHairHGuy.setEnabled(false);
		svDanceMoves.setEnabled(false);
	}
	public virtual void  btnOutfit_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		// Counts as visible only if outfits are showing. If hair is showing instead, the click
		// switches to outfits rather than closing.
		bool bVisible  =  conOutfits.enabled && ( svOutfitsBlondie.enabled || svOutfitsHGuy.enabled );
		HideAllScrollViewContainers();
		conOutfits.setEnabled(!bVisible);
		HideAllScrollViews();
		CharacterType type  =  main.dressingRoomCode.GetCurrentSceneCharacter().characterType;
		// Only the two known character types get a scroll view. For any other type the container
		// opens empty.
		if( type  ==  CharacterType.CharacterBlondie ) {
			svOutfitsBlondie.setEnabled(true);
		} else {
			if( type  ==  CharacterType.CharacterHGuy ) {
				svOutfitsHGuy.setEnabled(true);
			}
		}
	}
	/// <summary>
	/// Toggles the message panel. When it opens, the code opens the iPhone keyboard, sets the text
	/// area's private isEditMode field by reflection, activates it, then focuses it and selects all
	/// text, waiting one frame before the reflection step and one before focusing.
	/// </summary>
	public virtual IEnumerator  btnSelectMessage_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		bool bVisible  =  pnlMessage.enabled;
		HideAllScrollViewContainers();
		pnlMessage.setEnabled(!bVisible);
		if( pnlMessage.enabled ) {
			FieldInfo isEditModeField  =  typeof(iGUI.iGUITextarea).GetField("isEditMode", BindingFlags.NonPublic | BindingFlags.Instance);
			iGUI.iGUIRoot.openiPhoneKeyboard(txtMessage.value, true, false, false);
			yield return null;
			isEditModeField.SetValue(txtMessage, true);
			txtMessage.active = true;
			yield return null;
			txtMessage.focus();
			txtMessage.selectAll();
		} else {
			iGUI.iGUIRoot.isiPhoneKeyboardActive = false;
		}
	}
	public virtual void  HideAllScrollViewContainers (){
		conOutfits.enabled = false;
		conListBox.enabled = false;
		conDanceSet.enabled = false;
	}
	public virtual void  btnSelectDance_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		bool bEnabled  =  conListBox.enabled;
		HideAllScrollViewContainers();
		// Toggles the dance list, while its scroll view is always enabled.
		conListBox.setEnabled(!bEnabled);
		svDanceMoves.setEnabled(true);
	}
	public virtual void  btnHair_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		bool bVisible  =  conOutfits.enabled && ( svHairBlondie.enabled || svHairHGuy.enabled );
		HideAllScrollViewContainers();
		conOutfits.setEnabled(!bVisible);
		HideAllScrollViews();
		CharacterType type  =  main.dressingRoomCode.GetCurrentSceneCharacter().characterType;
		if( type  ==  CharacterType.CharacterBlondie ) {
			svHairBlondie.setEnabled(true);
		} else {
			if( type  ==  CharacterType.CharacterHGuy ) {
				svHairHGuy.setEnabled(true);
			}
		}
	}
	public virtual void  btnOutfitPalette_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		main.dressingRoomCode.SetCharacterNextPalette();
	}
	public virtual IEnumerator  btnMale_Click ( iGUI.iGUIButton caller  ){
		HideAllScrollViewContainers();
		audioClick.Play();
		// Waits one frame before switching the character type, then updates the button icon.
		yield return null;
		main.dressingRoomCode.CharacterTypeChange(true);
		RefreshButtonMale();
	}
	/// <summary>
	/// The button shows the other gender's image, i.e. the type that a click switches to.
	/// </summary>
	public virtual void  RefreshButtonMale (){
		if( main.dressingRoomCode.IsCurrentCharacterMale() ) {
			btnMale.style.normal.background = ImageFemaleButton;
		} else {
			btnMale.style.normal.background = ImageMaleButton;
		}
	}
	public virtual IEnumerator  btnSelectPhoto_Click ( iGUI.iGUIButton caller  ){
		HideAllScrollViewContainers();
		audioClick.Play();
		yield return null;
		// Enters the photo flow. Accept stays hidden until a source is chosen.
		main.photoSelection.photoMode = PhotoMode.SelectPhoto;
		conDressingRoom.setEnabled(false);
		conPhotoshop.setEnabled(true);
		ConfigureConAccept(true);
		panelPhotoshop.setEnabled(true);
		main.gameManager.IncrementPhotoPlantCount();
	}
	public virtual IEnumerator  btnCancelPhotoshop_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		yield return null;
		conDressingRoom.setEnabled(true);
		conPhotoshop.setEnabled(false);
		// Returning to None also makes UpdateByPhotoMode hide the photo on the next frame.
		main.photoSelection.photoMode = PhotoMode.None;
	}
	public virtual IEnumerator  btnAccept_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		StartCoroutine(showActivityView());
		// Waits for the frame to finish rendering before the snapshot is taken. Snapshot mode is
		// then handled by UpdateByPhotoMode.
		yield return new WaitForEndOfFrame();
		main.photoSelection.Snapshot(imageMask,imagePhoto);
		main.photoSelection.photoMode = PhotoMode.Snapshot;
		if( main.dressingRoomCode.soundCamera  !=  null ) {
			main.dressingRoomCode.soundCamera.Play();
		}
		StartCoroutine(hideActivityView());
	}
	public virtual IEnumerator  btnFromCamera_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		yield return null;
		main.photoSelection.SelectPhoto(false);
		ConfigureConAccept(false);
	}
	public virtual void  btnFromAlbum_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		main.photoSelection.SelectPhoto(true);
		ConfigureConAccept(false);
	}
	/// <summary>
	/// Before a source is chosen, only Cancel shows, at x 0.5. Afterwards Accept is enabled and
	/// Cancel moves to x 0.
	/// </summary>
	void  ConfigureConAccept ( bool bPrePhotoChoice  ){
		if( bPrePhotoChoice ) {
			btnAccept.setEnabled(false);
			lblAdjustFace.setEnabled(false);
			btnCancelPhotoshop.setX(0.5F);
		} else {
			btnAccept.setEnabled(true);
			btnCancelPhotoshop.setX(0);
		}
	}
	public virtual void  btnSelectScene_Click ( iGUI.iGUIButton caller  ){
		bool bVisible  =  conDanceSet.enabled;
		HideAllScrollViewContainers();
		audioClick.Play();
		conDanceSet.setEnabled(!bVisible);
		svDanceSet.setEnabled(true);
	}
	/// <summary>
	/// idx is both the message slot and the SceneType value. Indices at or past the array's end are
	/// ignored.
	/// </summary>
	public virtual void  SetMessageFromIndex ( int idx  ){
		if( idx  >=  messagesDefault.Length ) {
			return;
		}
		txtAreaMessage.value = messagesDefault[idx];
		main.gameManager.SetSelectedScene((SceneType)idx);
	}
	public virtual IEnumerator  btnMessageDone_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		yield return null;
		conOutfits.setEnabled(false);
		// Stores the edited text in the slot of the current scene, so a later SetMessageFromIndex
		// with that index returns it.
		messagesDefault[(int)main.gameManager.GetSelectedScene()] = txtAreaMessage.value;
	}
	public virtual IEnumerator  btnPlayScene_Click ( iGUI.iGUIButton caller  ){
		audioClick.Play();
		yield return null;
		// The message is stored before the stage starts loading.
		main.gameManager.SetMessage(txtMessage.value);
		StartCoroutine_Auto(main.LoadStage());
	}
	/// <summary>
	/// Converts the pixel delta to a fraction of the container, adds it to the mask's position and
	/// clamps the result to 0–1. Example: a 40 px move in an 800 px container adds 0.05, taking x
	/// from 0.30 to 0.35.
	/// </summary>
	public virtual void  MoveImageMask ( Vector2 fingerPos , Vector2 delta  ){
		delta.x = (1F*delta.x/imageMask.containerRect.width);
		delta.y = (1F*delta.y/imageMask.containerRect.height);
		delta.x += imageMask.positionAndSize.x;
		delta.y += imageMask.positionAndSize.y;
		delta.x = generalFunction.Clamp(delta.x, 0, 1F);
		delta.y = generalFunction.Clamp(delta.y, 0, 1F);
		imageMask.setX(delta.x);
		imageMask.setY(delta.y);
		Debug.Log("MoveImageMask delta x=" + delta.x + " y=" + delta.y);
		Debug.Log("MoveImageMask delta containerRect.wdith=" + imageMask.containerRect.width + " containerRect.height=" + imageMask.containerRect.height);
	}
	public virtual void  ScaleImageMask ( float deltaScale  ){
		float width  =  imageMask.positionAndSize.width;
		float height  =  imageMask.positionAndSize.height;
		Debug.Log("ScaleImageMask width=" + width + " aspectRatio=" + imageMask.aspectRatio + " height=" + height);
		Debug.Log("ScaleImageMask x=" + imageMask.positionAndSize.x + " y=" + imageMask.positionAndSize.y);
		// The pixel delta becomes a fraction of screen height, and the result is clamped between
		// 0.05 and 1.
		height += deltaScale/Screen.height;
		height = generalFunction.Clamp(height, 0.05F, 1F);
		imageMask.setHeight(height);
	}
	public virtual void  txtCharacterName_ValueChange ( iGUI.iGUITextfield caller  ){
		// Empty values are skipped here. SetCharacterName handles them on Enter or mouse-out.
		if( caller.value.Length  >  0 ) {
			SetCharacterName(caller);
		}
	}
	public virtual void  txtCharacterName_Focus ( iGUI.iGUITextfield caller  ){
		if( caller.value  ==  TextFieldCharacterNameDefault ) {
			caller.value = string.Empty;
		}
	}
	public virtual void  txtCharacterName_EnterKey ( iGUI.iGUITextfield caller  ){
		SetCharacterName(caller);
	}
	public virtual void  SetCharacterName ( iGUI.iGUITextfield caller  ){
		// A blank, whitespace-only or placeholder value puts the placeholder back and sends no
		// name.
		if( caller.value.Trim() == string.Empty || caller.value  ==  TextFieldCharacterNameDefault || caller.value.Length  ==  0 ) {
			caller.value = TextFieldCharacterNameDefault;
		} else {
			main.dressingRoomCode.SetCharacterName(caller.value);
		}
	}
	public virtual void  txtCharacterName_MouseOut ( iGUI.iGUITextfield caller  ){
		SetCharacterName(caller);
	}
	public virtual void  conVertRight_MouseOver ( iGUI.iGUIContainer caller  ){
	}
}
