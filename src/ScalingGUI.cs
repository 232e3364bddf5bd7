/*
 * Scales immediate-mode GUI from a 1024×768 design to the screen. SetGUIMatrix recomputes the
 * scale on each call, so 2048×1536 gives (2, 2, 1); ResetGUIMatrix restores identity.
 */
using UnityEngine;

[System.Serializable]
public class ScalingGUI : MonoBehaviour
{
	public Vector3 scaleGUI;
	public float designWidth;
	public float designHeight;
	
	public ScalingGUI() {
		scaleGUI = Vector3.one;
		designWidth = 1024;
		designHeight = 768;
	}
	
	public virtual void  SetGUIMatrix (){
		scaleGUI = new Vector3(Screen.width / designWidth, Screen.height / designHeight, 1);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scaleGUI);
	}
	
	public virtual void  ResetGUIMatrix (){
		GUI.matrix = Matrix4x4.identity;
	}
}
