/*
 * Holds the stage scene's iGUI root and back button, exposes the last awakened instance through
 * getInstance, and looks up StageSet on stageManager in Start.
 */
using System;
using UnityEngine;
using iGUI;

[Serializable]
public class iGUICode_StageScene : MonoBehaviour
{
	public GameObject stageManager;
	private StageSet stageSet;

	[NonSerialized]
	private static iGUICode_StageScene instance = null;


	public iGUICode_StageScene () : base ()
	{
	}


	public virtual void  Awake ()
	{
		instance = this;
	}


	public static iGUICode_StageScene getInstance ()
	{
		return instance;
	}


	public virtual void  Start ()
	{
		// GetComponent yields null when stageManager has no StageSet.
		stageSet = stageManager.GetComponent<StageSet>();
	}


	[HideInInspector]
	public iGUIButton btnBack = null;
	[HideInInspector]
	public iGUIRoot root1 = null;

	public virtual void  btnBack_Click (iGUIButton caller)
	{
	}

	public virtual void Main ()
	{
	}
}
