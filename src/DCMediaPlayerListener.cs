/*
 * Holds three callable event slots; enabling or disabling the component calls hooks whose bodies
 * are empty.
 */
using Boo.Lang;
using UnityEngine;
public class DCMediaPlayerListener : MonoBehaviour {

	public ICallable mediaTrackChosenEvent;
	public ICallable fileWasExportedEvent;
	public ICallable fileWasExportedFailedEvent;

	public virtual void OnEnable () {
		OnEnableIPhone ();
	}
	
	
	public virtual void OnDisable () {
		OnDisableIPhone ();
	}

	private void OnEnableIPhone()
	{
	}
	
	private void OnDisableIPhone()
	{
	}
	
}
