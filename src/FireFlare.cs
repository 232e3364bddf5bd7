/*
 * Shows a flare object briefly when triggered and plays the audio on fireFlare. The flare starts
 * active, and the first Update starts a coroutine that hides it a frame later. After that, Update
 * hides it whenever Time.time has passed flareOut, which TriggerFlare sets flareDuration seconds
 * ahead.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FireFlare : MonoBehaviour {
    public Transform fireFlare;
    public Transform flare;
    public float flareDuration;
    private float flareOut;
    private bool bInit;
    public FireFlare() {
        flareDuration = 1f;
    }
    
    public virtual void Start() {
        flare.gameObject.SetActive(true);
    }

    public virtual void Update() {
        // Skipped on the first frame, so the flare stays shown until the coroutine hides it.
        if (!(Time.time <= flareOut) && bInit) flare.gameObject.SetActive(false);
        if (!bInit) {
            StartCoroutine_Auto(PreWarmFlare());
            bInit = true;
        }
    }

    private IEnumerator PreWarmFlare() {
        yield return null;
        flare.gameObject.SetActive(false);
    }

    public virtual void TriggerFlare() {
        flare.gameObject.SetActive(true);
        flareOut = (Time.time + flareDuration);
        PlayAudio();
    }

    private void PlayAudio() {
        fireFlare.audio.Play();
    }

    public virtual void Main() {
    }
}
