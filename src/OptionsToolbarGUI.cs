/*
 * Draws a row of square label buttons along the top, one slot per ToolbarOptionButton value, with
 * Sound always shown and Back and Forward on request. Taps are hit-tested against the GUI matrix
 * saved by the last draw. Back sets a latch that IsBackPressed reads and clears, and Sound flips
 * IsMute.
 */
using UnityEngine;

[System.Serializable]
public class OptionsToolbarGUI : MonoBehaviour
{
	public float buttonHeight;
	public bool IsMute;
	private bool bShowBack;
	private bool bShowForward;
	private bool bBackPressed;
	/// <summary>
	/// Frame of the last tap handled; -1 lets the first tap through.
	/// </summary>
	private int tapFrame = -1;
	/// <summary>
	/// The GUI.matrix from the last DrawOptionToolbar; OnTap inverts it to map screen taps into
	/// button space.
	/// </summary>
	private Matrix4x4 guiMatrix = Matrix4x4.identity;
	
	public OptionsToolbarGUI() {
		buttonHeight = 64;
	}
	
	public virtual void  ShowBackButton (bool bShow){
		bShowBack = bShow;
	}
	
	public virtual void  ShowForwardButton (bool bShow){
		bShowForward = bShow;
	}
	
	public virtual bool  IsBackPressed (){
		// Read and clear, so each Back press is reported once.
		bool bPressed = bBackPressed;
		bBackPressed = false;
		return bPressed;
	}
	
	bool IsShown (ToolbarOptionButton button){
		return button == ToolbarOptionButton.Sound || (button == ToolbarOptionButton.Back && bShowBack) || (button == ToolbarOptionButton.Forward && bShowForward);
	}
	
	Rect GetButtonRect (ToolbarOptionButton button){
		// The slot comes from the enum value, so hidden buttons leave gaps. For example, value 2
		// with height 64 gives Rect(128, 0, 64, 64).
		return new Rect((int)button * buttonHeight, 0, buttonHeight, buttonHeight);
	}
	
	void Press (ToolbarOptionButton button){
		if( button == ToolbarOptionButton.Back )
			bBackPressed = true;
		else if( button == ToolbarOptionButton.Sound )
			IsMute = !IsMute;
		Debug.Log("OptionsToolbarGUI: " + button + " pressed IsMute=" + IsMute);
	}
	
	//Draws the shown buttons; taps press them (OnTap)
	public virtual void  DrawOptionToolbar (){
		// Taps before the first draw are tested with the identity matrix.
		guiMatrix = GUI.matrix;
		foreach( ToolbarOptionButton button in System.Enum.GetValues(typeof(ToolbarOptionButton)) )
			if( IsShown(button) )
				GUI.Label(GetButtonRect(button), button.ToString());
	}
	
	//A tap (screen coordinates, y up) on a shown button presses it, once however many receivers hand the tap on
	public virtual void  OnTap (Vector2 fingerPos){
		// Only the first tap in a frame is handled.
		if( tapFrame == Time.frameCount )
			return;
		tapFrame = Time.frameCount;
		// Screen y runs upward, so it is flipped into GUI space, then unscaled. With an identity
		// matrix and height 768, a tap at (70, 740) maps to (70, 28), inside slot 1 for height 64.
		Vector3 pos = guiMatrix.inverse.MultiplyPoint3x4(new Vector3(fingerPos.x, Screen.height - fingerPos.y, 0));
		foreach( ToolbarOptionButton button in System.Enum.GetValues(typeof(ToolbarOptionButton)) )
			if( IsShown(button) && GetButtonRect(button).Contains(pos) )
				Press(button);
	}
}
