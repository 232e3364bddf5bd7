/*
 * Keeps two capped pools of ready-made characters, one per character type, filled from seed
 * objects and handed out by type. Create must run first: it builds both pools, applies poolLimits,
 * and clones each present seed poolLimits times. Each clone goes through PushCharacter, which
 * routes it by characterType and parents it under HivePivot when one is set. The bulk methods such
 * as ShowShadows and SetCharacterDanceAll forward to both pools, so they act only on characters
 * still sitting in a pool, not on ones already popped.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CharacterHive : MonoBehaviour {
    private CharacterPool PoolBlondie;
    private CharacterPool PoolHGuy;
    public GameObject CharacterBlondieSeed;
    public GameObject CharacterHGuySeed;
    public GameObject HivePivot;
    /// <summary>
    /// Sets both the number of clones Create makes per type and the cap on each pool; defaults to
    /// 4.
    /// </summary>
    public int poolLimits;
    public bool InitReflectionCharacters;
    public CharacterHive() {
        poolLimits = 4;
        InitReflectionCharacters = true;
    }

    public virtual void Create() {
        PoolBlondie = new CharacterPool();
        PoolHGuy = new CharacterPool();
        SetPoolLimits(poolLimits);
        Character characterBlondieScript = null;
        // The seed's Character script is fetched once here, and its InstantiateClone produces
        // every pooled copy of that type.
        if (CharacterBlondieSeed != null) characterBlondieScript = ((Character)CharacterBlondieSeed.GetComponent(typeof(Character)));
        Character characterHGuyScript = null;
        if (CharacterHGuySeed != null) characterHGuyScript = ((Character)CharacterHGuySeed.GetComponent(typeof(Character)));
        // Runs poolLimits times, for example 4 passes giving up to 4 clones of each seed; a
        // missing seed is skipped on every pass.
        for (int i = 0; i <= (poolLimits - 1); i++) {
            if (CharacterBlondieSeed != null) {
                var chObject = characterBlondieScript.InstantiateClone() as GameObject;
                var chBlondieScript = ((Character)chObject.GetComponent(typeof(Character)));
                // Called with a unit X vector before pooling when InitReflectionCharacters is set,
                // which the constructor makes the default.
                if (InitReflectionCharacters) chBlondieScript.GetReflectionCharacter(new Vector3(1, 0, 0));
                PushCharacter(chBlondieScript);
            }
            if (CharacterHGuySeed != null) {
                var chObject = characterHGuyScript.InstantiateClone() as GameObject;
                var chHGuyScript = ((Character)chObject.GetComponent(typeof(Character)));
                if (InitReflectionCharacters) chHGuyScript.GetReflectionCharacter(new Vector3(1, 0, 0));
                PushCharacter(chHGuyScript);
            }
        }
    }

    public virtual void ShowShadows(bool bShow) {
        PoolBlondie.ShowShadows(bShow);
        PoolHGuy.ShowShadows(bShow);
    }

    public virtual void SetPoolLimits(int limit) {
        poolLimits = limit;
        PoolHGuy.SetMaxCharacters(limit);
        PoolBlondie.SetMaxCharacters(limit);
    }

    public virtual void SetCharacterDanceAll(string animName) {
        PoolHGuy.SetCharacterDanceAll(animName);
        PoolBlondie.SetCharacterDanceAll(animName);
    }

    public virtual void ResetCharacterSpeedAll() {
        PoolHGuy.ResetAnimSpeedAll();
        PoolBlondie.ResetAnimSpeedAll();
    }

    private void PushHGuyCharacter(Character ch) {
        if (ch == null) return;
        if (ch.gameObject == null) return;
        if (ch.characterType != CharacterType.CharacterHGuy) return;
        PoolHGuy.Push(ch);
        // Unity's implicit bool check on HivePivot is false when it is unassigned or destroyed,
        // and the character's parent is then left unchanged.
        if (HivePivot) ch.ParentCharacter(HivePivot);
    }

    private void PushBlondieCharacter(Character ch) {
        if (ch == null) return;
        if (ch.gameObject == null) return;
        if (ch.characterType != CharacterType.CharacterBlondie) return;
        PoolBlondie.Push(ch);
        if (HivePivot) ch.ParentCharacter(HivePivot);
    }

    public virtual void PushCharacter(Character ch) {
        if (ch == null) return;
        if (ch.gameObject == null) return;
        var characterType = ch.characterType;
        // Characters of any other type are dropped without being pooled.
        if (characterType == CharacterType.CharacterBlondie) PushBlondieCharacter(ch); else if (characterType == CharacterType.CharacterHGuy) PushHGuyCharacter(ch);
    }

    public virtual Character PopCharacter(CharacterType characterType) {
        Character ch = null;
        // Returns null for an empty pool or for a type other than the two pooled ones.
        if (characterType == CharacterType.CharacterBlondie) ch = PoolBlondie.Pop(); else if (characterType == CharacterType.CharacterHGuy) ch = PoolHGuy.Pop();
        return ch;
    }

    public virtual void Main() {
    }
}
