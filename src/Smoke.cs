/*
 * Switches a set of legacy particle emitters between visible and hidden smoke by changing particle
 * size, not by stopping emission. Start shows the smoke and the first LateUpdate hides it; after
 * that, SetEnabled toggles it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Smoke : MonoBehaviour {
    public List<Transform> SmokeEmitters;
    private bool bEnabled;
    private bool bInit;
    public Smoke() {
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
        if (SmokeEmitters == null) return;
        bEnabled = bEnable;
        ParticleEmitter emitter;
        foreach (Transform child in SmokeEmitters) {
            // Each listed transform must carry a ParticleEmitter, since the result is used without
            // a check.
            emitter = ((ParticleEmitter)child.GetComponent(typeof(ParticleEmitter)));
            if (bEnable) {
                // Enabled smoke uses sizes 2 to 3; disabling sets both to 0, so particles still
                // spawn but cannot be seen.
                emitter.particleEmitter.minSize = 2f;
                emitter.particleEmitter.maxSize = 3f;
            } else {
                emitter.particleEmitter.minSize = 0;
                emitter.particleEmitter.maxSize = 0;
            }
        }
    }
    public virtual void Main() {
    }
}
