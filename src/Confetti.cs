/*
 * Runs a set of confetti particle systems for a timed burst while swaying their base along Z. At
 * start the systems are played for one frame with the base moved far below the scene. LateUpdate
 * of that first frame stops them, and the base returns to its place the next frame.
 * TriggerConfetti starts a burst lasting duration seconds, and Update ends it once that time
 * passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Confetti : MonoBehaviour {
    public Transform confettiBase;
    public List<Transform> confetti;
    public float duration;
    private float confettiOut;
    private float confettiBaseZ;
    public float zRangeOffset;
    public bool bEnabled;
    private bool bInit;
    public Confetti() {
        duration = 30f;
        zRangeOffset = 2f;
    }

    public virtual System.Collections.IEnumerator Start() {
        var pos = confettiBase.position;
        confettiBaseZ = pos.z;
        confettiBase.position = new Vector3(0, -1000, 0);
        EnableConfetti(true);
        yield return null;
        confettiBase.position = pos;
    }

    public virtual void Update() {
        if (bEnabled == true && Time.time >= confettiOut) StopConfetti();
        // PingPong sweeps from 0 to zRangeOffset and back, so with the base at Z 10 and an offset
        // of 2, the base moves between 9 and 11.
        if (bEnabled == true) confettiBase.position = new Vector3(confettiBase.position.x, confettiBase.position.y, confettiBaseZ - zRangeOffset / 2f + Mathf.PingPong(Time.time, zRangeOffset));
    }

    public virtual void LateUpdate() {
        if (!bInit) {
            EnableConfetti(false);
            bInit = true;
        }
    }

    public virtual void TriggerConfetti() {
        bEnabled = true;
        EnableConfetti(true);
        // Measured in scene time, so with a duration of 30 triggered at 12 s, Update stops the
        // burst at 42 s.
        confettiOut = (Time.time + duration);
        PlayAudio();
    }

    public virtual bool StopConfetti() {
        // Returns whether a burst was running before this call.
        var res = bEnabled;
        bEnabled = false;
        EnableConfetti(false);
        return res;
    }

    public virtual bool GetEnabled() {
        return bEnabled;
    }

    private void PlayAudio() {
    }

    private void EnableConfetti(bool bEnable) {
        ParticleSystem emitter;
        foreach (Transform child in confetti) {
            if (child != null) {
                emitter = ((ParticleSystem)child.GetComponent(typeof(ParticleSystem)));
                if (emitter != null) if (bEnable) emitter.Play(); else emitter.Stop();
            }
        }
    }
    public virtual void Main() {
    }
}
