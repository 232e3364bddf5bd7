/*
 * Hands clicks from each iGUIButton under scrollView, inactive ones included, to two optional
 * callbacks: one gets the button, the other its GameObject name.
 */
using UnityEngine;

public class DCScrollView : MonoBehaviour {
	public iGUI.iGUIScrollView scrollView;
	public System.Action<iGUI.iGUIButton> OnClick;
	public System.Action<string> OnClick_CallerString;

	public virtual void  Start () {
		foreach (iGUI.iGUIButton button in scrollView.GetComponentsInChildren(typeof(iGUI.iGUIButton), true))
			button.clickCallback = ItemClick;
	}
	void  ItemClick (iGUI.iGUIElement caller) {
		Debug.Log("DCScrollView.ItemClick: " + caller.name);
		if (OnClick != null)
			OnClick((iGUI.iGUIButton)caller);
		if (OnClick_CallerString != null)
			OnClick_CallerString(caller.name);
	}
}
