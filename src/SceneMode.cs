/*
 * Four scene phases: pre-dance, dance, bow and fade-out, serializable for Unity.
 */
using UnityEngine;
[System.Serializable]
public enum SceneMode
{
    PreDance,
    Dance,
    Bow,
    FadeOut
}
