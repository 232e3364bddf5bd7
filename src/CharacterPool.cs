/*
 * Holds up to maxCharacters character objects as a last-in, first-out stack. It stores GameObjects
 * and looks up the Character component only when one is read. The list is created lazily on the
 * first Push or Pop, so the bulk calls do nothing before then.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections.Generic;

[Serializable]
public class CharacterPool : object {
    private List<GameObject> listCharacters;
    private int maxCharacters;
    public CharacterPool() {
        maxCharacters = 4;
    }

    public virtual void ShowShadows(bool bShow) {
        if (listCharacters == null) return;
        Character characterScript;
        foreach (GameObject characterObject in listCharacters) {
            characterScript = ((Character)characterObject.GetComponent(typeof(Character)));
            if (characterScript != null) characterScript.ShowBlobShadow(bShow);
        }
    }

    public virtual void ResetAnimSpeedAll() {
        if (listCharacters == null) return;
        Character characterScript;
        foreach (GameObject characterObject in listCharacters) {
            characterScript = ((Character)characterObject.GetComponent(typeof(Character)));
            if (characterScript != null) characterScript.ResetAllAnimSpeed();
        }
    }

    public virtual void SetCharacterDanceAll(string animName) {
        if (listCharacters == null) return;
        Character characterScript = null;
        foreach (GameObject characterObject in listCharacters) {
            characterScript = ((Character)characterObject.GetComponent(typeof(Character)));
            if (characterScript != null) characterScript.SetDanceAnim(animName);
        }
    }

    public virtual void Push(Character ch) {
        if (listCharacters == null) listCharacters = new List<GameObject>();
        // A push is ignored when the pool is full: with the default limit of 4, a fifth push
        // leaves the list unchanged, and the caller is not told.
        if (ch == null || listCharacters.Count >= maxCharacters) return;
        if (ch.gameObject == null) return;
        listCharacters.Add(ch.gameObject);
    }

    public virtual Character Pop() {
        if (listCharacters == null) listCharacters = new List<GameObject>();
        Character characterScript;
        if (listCharacters.Count <= 0) characterScript = null; else {
            // Takes the most recently pushed object, so characters come back in reverse push
            // order.
            characterScript = (Character)(listCharacters[(listCharacters.Count - 1)].GetComponent(typeof(Character)));
            listCharacters.RemoveAt((listCharacters.Count - 1));
        }
        return characterScript;
    }

    public virtual void SetMaxCharacters(int limit) {
        // Only later pushes see the new cap; a list already longer than limit is not trimmed.
        maxCharacters = limit;
    }
}
