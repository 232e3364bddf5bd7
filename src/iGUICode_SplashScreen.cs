/*
 * Splash screen component that registers itself statically on Awake so other code can fetch it and
 * enable its image.
 */
using System;
using iGUI;
using UnityEngine;

[Serializable]
public class iGUICode_SplashScreen : MonoBehaviour
{
    [NonSerialized]
    private static iGUICode_SplashScreen instance;

    [HideInInspector]
    public iGUIImage image1;

    [HideInInspector]
    public iGUIRoot root1;

    public void Awake()
    {
        // Before any Awake runs, getInstance returns null; later Awakes overwrite.
        instance = this;
    }

    public static iGUICode_SplashScreen getInstance()
    {
        return instance;
    }

    public void EnableSplashScreenImage()
    {
        image1.setEnabled(true);
    }

    public void Main()
    {
    }
}
