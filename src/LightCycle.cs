/*
 * Blends one color across lights, particle start colors and materials, stepping through the Colors
 * list in a loop. Start sets the first from and to colors, applies the first one, and delays
 * Update by holdOnColorForXSecs before it begins calling CycleColor each frame. Each call advances
 * the blend by the frame time. When the target is reached, the coroutine holds, moves both indices
 * one step along the list, and restarts the blend; during the hold the yielding flag stops Update
 * from starting another coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LightCycle : MonoBehaviour {
    public List<Light> lights;
    public List<Transform> particleSystems;
    public List<Material> materialList;
    public List<Color> Colors;
    public Color lerpedColor;
    public float timeChange;
    public float holdOnColorForXSecs;
    private float totalTime;
    public Color fromColor;
    public Color toColor;
    private int currentFromColorIndex;
    private int currentToColorIndex;
    private bool yielding;
    private bool NullError;
    private bool NullsCheck;
    private float StartTime;
    public LightCycle() {
        timeChange = 5f;
    }

    /// <summary>
    /// Checks the light and particle lists for null entries only on the first call; Update stores
    /// the result in NullError, which later calls return. Material entries are not checked here.
    /// </summary>
    public virtual bool Nulls() {
        if (!NullsCheck) {
            NullsCheck = true;
            foreach (Light tmpLight in lights) {
                if (tmpLight == null) {
                    return true;
                }
            }
            foreach (Transform tmpParticleS in particleSystems) {
                if (tmpParticleS == null) {
                    return true;
                }
            }
            return false;
        }
        return NullError;
    }

    public virtual void Start() {
        // Because && binds before ||, setup stops when there are no colors or when all three
        // target lists are empty.
        if (Colors.Count == 0 || lights.Count == 0 && particleSystems.Count == 0 && materialList.Count == 0) {
            return;
        }
        fromColor = Colors[0];
        // Alpha is forced to 1 on every color, so the equality test in CycleColor compares like
        // values.
        fromColor.a = 1;
        var toColorIndex = GeneralFunctions.getInstance().WrapValue(1, 0, (Colors.Count - 1));
        toColor = Colors[toColorIndex];
        toColor.a = 1;
        currentFromColorIndex = 0;
        currentToColorIndex = GeneralFunctions.getInstance().WrapValue(1, 0, (Colors.Count - 1));
        lerpedColor = fromColor;
        // Starting at the hold time makes each blend begin part way: with holdOnColorForXSecs 2
        // and timeChange 5, the first blend starts at 2/5 = 0.4.
        totalTime = holdOnColorForXSecs;
        SetColor();
        StartTime = Time.time + holdOnColorForXSecs;
    }

    public virtual void Update() {
        NullError = Nulls();
        if (Colors.Count == 0 || (lights.Count == 0 && particleSystems.Count == 0 && materialList.Count == 0) || NullError || !(Time.time >= StartTime)) {
            return;
        }
        if (!yielding) StartCoroutine_Auto(CycleColor());
    }

    private IEnumerator CycleColor() {
        // Min clamps the fraction at 1, so with timeChange 5 the target color is reached once
        // totalTime hits 5 and stays there.
        lerpedColor = Color.Lerp(fromColor, toColor, (Mathf.Min(totalTime, timeChange) / timeChange));
        lerpedColor.a = 1;
        totalTime = (totalTime + Time.deltaTime);
        // Before the target is reached, the coroutine finishes inside this call without yielding;
        // it only waits once the target is reached.
        if (lerpedColor == toColor) {
            yielding = true;
            if (holdOnColorForXSecs > 0) {
                // The hold is capped at timeChange: holdOnColorForXSecs 8 with timeChange 5 waits
                // 5 seconds.
                yield return new WaitForSeconds(Mathf.Min(holdOnColorForXSecs, timeChange));
            }
            currentFromColorIndex = GeneralFunctions.getInstance().WrapValue((currentFromColorIndex + 1), 0, (Colors.Count - 1));
            currentToColorIndex = GeneralFunctions.getInstance().WrapValue((currentToColorIndex + 1), 0, (Colors.Count - 1));
            fromColor = Colors[currentFromColorIndex];
            fromColor.a = 1;
            toColor = Colors[currentToColorIndex];
            toColor.a = 1;
            // Restarts the next blend at the same offset as the wait, for example 2 of 5 seconds.
            totalTime = Mathf.Min(holdOnColorForXSecs, timeChange);
            yielding = false;
        }
        SetColor();
    }

    public virtual void SetColor() {
        foreach (Light tmpLight in lights) {
            if (tmpLight != null) tmpLight.color = lerpedColor;
        }
        ParticleSystem tmpParticleS = null;
        foreach (Transform tempChild in particleSystems) {
            tmpParticleS = null;
            if (tempChild != null) tmpParticleS = ((ParticleSystem)tempChild.GetComponent(typeof(ParticleSystem)));
            if (tmpParticleS != null) {
                tmpParticleS.startColor = lerpedColor;
            }
        }
        foreach (Material tmpMaterial in materialList) {
            if (tmpMaterial != null) {
                tmpMaterial.color = lerpedColor;
            }
        }
    }
    public virtual void Main() {
    }
}
