/*
 * One tip value, fixed explicitly at two rather than defaulting to zero.
 */
using System;
using iGUI;
using UnityEngine;

[Serializable]
internal enum Tips
{
    FacePlantTip = 2
}
