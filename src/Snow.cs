/*
 * Starts and stops a set of snow particle systems together. At start the whole object is moved far
 * below the scene and the systems are played for one frame. The first Update stops them, and the
 * coroutine puts the object back on the following frame. After that, SetEnabled switches the
 * snowfall on or off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Snow : MonoBehaviour {
    public List<Transform> SnowEmitters;
    private bool bEnabled;
    private bool bInit;
    public Snow() {
    }

    public virtual IEnumerator Start() {
        var pos = gameObject.transform.position;
        gameObject.transform.position = new Vector3(0, -1000, 0);
        SetEnabled(true);
        yield return null;
        gameObject.transform.position = pos;
    }

    public virtual bool GetEnabled() {
        return bEnabled;
    }

    public virtual void Update() {
        if (!bInit) {
            SetEnabled(false);
            bInit = true;
        }
    }

    public virtual void SetEnabled(bool bEnable) {
        // With no emitter list, the call leaves bEnabled unchanged.
        if (SnowEmitters == null) return;
        bEnabled = bEnable;
        ParticleSystem emitter;
        foreach (Transform child in SnowEmitters) {
            emitter = ((ParticleSystem)child.GetComponent(typeof(ParticleSystem)));
            // Transforms without a ParticleSystem are skipped.
            if (emitter != null) if (bEnable) emitter.Play(); else emitter.Stop();
        }
    }

    public virtual void Main() {
    }
}
