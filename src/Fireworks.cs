/*
 * Turns a group of firework particle systems and their audio on or off together. Start switches
 * everything on and the first LateUpdate switches it off. The systems therefore run for one frame
 * and then stay idle until SetEnabled(true) is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Fireworks : MonoBehaviour {
    public List<Transform> FireworkEmitters;
    public Transform FireworkAudio;
    private bool bEnabled;
    private bool bInit;
    public Fireworks() {
    }

    public virtual void Start() {
        SetEnabled(true);
    }

    public virtual void LateUpdate() {
        if (!bInit) {
            SetEnabled(false);
            bInit = true;
        }
    }

    public virtual bool GetEnabled() {
        return bEnabled;
    }

    public virtual void SetEnabled(bool bEnable) {
        // With no emitter list, the flag keeps its old value and the audio is left alone.
        if (FireworkEmitters == null) return;
        bEnabled = bEnable;
        ParticleSystem emitter;
        foreach (Transform child in FireworkEmitters) {
            emitter = ((ParticleSystem)child.GetComponent(typeof(ParticleSystem)));
            // Each listed transform must carry a ParticleSystem, since the result is used without
            // a check.
            if (bEnable) emitter.Play(); else emitter.Stop();
        }
        if (bEnable) PlayAudio(); else StopAudio();
    }

    public virtual void PlayAudio() {
        if (FireworkAudio == null) return;
        FireworkAudio.audio.Play();
    }

    public virtual void StopAudio() {
        if (FireworkAudio == null) return;
        FireworkAudio.audio.Stop();
    }

    public virtual void Main() {
    }
}
