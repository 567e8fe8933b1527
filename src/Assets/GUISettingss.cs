/*
 * Draws a settings menu every GUI pass and writes each control's value straight into public static
 * fields. It draws a three-way difficulty choice, sound and music sliders, a background picker
 * that cycles through an image array, and four option toggles. On narrow screens it scales the
 * whole layout down from a fixed virtual width. A download button appears only when two version
 * values held by PlayIntroSound differ.
 */
using System;
using System.Runtime.CompilerServices;

[Serializable]
public class GUISettingss : UnityEngine.MonoBehaviour
{
    [NonSerialized]
    public static  bool relaxMode;
    [NonSerialized]
    public static  int selectionLevel;
    private string[] GameLevel;
    [NonSerialized]
    public static  int selectionFondo;
    private string[] FondoNames;
    public UnityEngine.Texture2D[] fondoImgaes;
    [NonSerialized]
    public static  bool netbook;
    [NonSerialized]
    public static  bool lite;
    [NonSerialized]
    public static  bool wickedMode;
    [NonSerialized]
    public static  bool glowfx;
    public UnityEngine.GUISkin skintop;
    public UnityEngine.GUISkin skinmiddle;
    public UnityEngine.GUISkin skinbottom;
    public UnityEngine.GUISkin skinrest;
    
    public GUISettingss()
    {
        GameLevel = new string[] {"Novice", "Intermediate", "Advanced"};
        FondoNames = new string[] {"None", "Glyph Stone", "Amethyst Cave", "Gold Mine", "Lapis Lazuli", "Ajanta Temple", "Aztec Tomb", "Greek Mosaic"};
    }
    
    [NonSerialized]
    public static  float volumeFX = 1;
    
    [NonSerialized]
    public static  float volumeBG = 0.5f;
    
    [NonSerialized]
    public static  bool showAnimation = true;
    
    [NonSerialized]
    public static  bool showInstructions = true;
    
    [NonSerialized]
    public static  int widthLimit = 1280;
    
    public virtual void OnGUI()
    {
        int x;
    int y;
        // For a 960x540 screen the scale is 960/1280 = 0.75 on both axes, so x = 1280 and y =
        // 1280*540/960 = 720. The layout is positioned as if on a 1280x720 screen, and every rect
        // is then shrunk by 0.75.
        if (UnityEngine.Screen.width < widthLimit)
        {
            UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.AngleAxis(0, new UnityEngine.Vector3(0, 1, 0)), new UnityEngine.Vector3(1f * UnityEngine.Screen.width / widthLimit, 1f * UnityEngine.Screen.width / widthLimit, 1));
            x = widthLimit;
            y = widthLimit * UnityEngine.Screen.height / UnityEngine.Screen.width;
        }
        else
        {
            x = UnityEngine.Screen.width;
            y = UnityEngine.Screen.height;
        }
        UnityEngine.GUI.skin = skintop;
        // Each one-item grid returns its own index 0 only when clicked; otherwise it returns the
        // index passed in. The offsets of 1 and 2 map this back to selectionLevel 0–2. These three
        // lines must run in this order, each using the value the one before produced: with level 2
        // they return 2, 1+1 and 2+0, so the level stays 2. Clicking the middle button yields 1+0
        // = 1.
        selectionLevel = UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect(x / 2 - 440, y / 2 - 150, 200, 60), selectionLevel, new string[] {this.GameLevel[0]}, 1);
        UnityEngine.GUI.skin = skinmiddle;
        selectionLevel = 1 + UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect(x / 2 - 440, y / 2 - 90, 200, 60), selectionLevel - 1, new string[] {this.GameLevel[1]}, 1);
        UnityEngine.GUI.skin = skinbottom;
        selectionLevel = 2 + UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect(x / 2 - 440, y / 2 - 30, 200, 60), selectionLevel - 2, new string[] {this.GameLevel[2]}, 1);
        UnityEngine.GUI.skin = skinrest;
        UnityEngine.GUI.Label(new UnityEngine.Rect(x / 2 - 440, y / 2 + 60, 200, 40), "Sounds Volume");
        volumeFX = UnityEngine.GUI.HorizontalSlider(new UnityEngine.Rect(x / 2 - 440, y / 2 + 110, 200, 40), volumeFX, 0, 1);
        UnityEngine.GUI.Label(new UnityEngine.Rect(x / 2 - 100, y / 2 + 60, 200, 40), "Music Volume");
        volumeBG = UnityEngine.GUI.HorizontalSlider(new UnityEngine.Rect(x / 2 - 100, y / 2 + 110, 200, 40), volumeBG, 0, 1);
        // Index 0 means no background, so the text "None" is drawn instead of fondoImgaes[0].
        if (selectionFondo > 0)
        {
            UnityEngine.GUI.Label(new UnityEngine.Rect(x / 2 - 100, y / 2 - 150, 207, 207), this.fondoImgaes[selectionFondo]);
        }
        else
        {
            UnityEngine.GUI.Label(new UnityEngine.Rect(x / 2 - 20, y / 2 - 40, 200, 40), "None");
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x / 2 - 100, y / 2 - 150, 200, 60), "Background"))
        {
            selectionFondo++;
            // Wraps past the last image back to 0, which is the "None" state. With four images the
            // value goes 0,1,2,3,0.
            if (selectionFondo >= this.fondoImgaes.Length)
            {
                selectionFondo = 0;
            }
        }
        showInstructions = UnityEngine.GUI.Toggle(new UnityEngine.Rect(x / 2 + 240, y / 2 - 150, 200, 60), showInstructions, "Show Instructions");
        relaxMode = UnityEngine.GUI.Toggle(new UnityEngine.Rect(x / 2 + 240, y / 2 - 70, 200, 60), relaxMode, "Relax Mode");
        wickedMode = UnityEngine.GUI.Toggle(new UnityEngine.Rect(x / 2 + 240, y / 2 + 10, 200, 60), wickedMode, "Wicked Mode");
        glowfx = UnityEngine.GUI.Toggle(new UnityEngine.Rect(x / 2 + 240, y / 2 + 90, 200, 60), glowfx, "Glowing Effect");
        UnityEngine.GUI.skin = skinrest;
        // The && short-circuits, so the button is only drawn and tested when the two version
        // values differ and GUIAbout.macappstore is false.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(PlayIntroSound.publmayorversion, PlayIntroSound.mayorversion) && !GUIAbout.macappstore && UnityEngine.GUI.Button(new UnityEngine.Rect(x / 2 - 120, y - 60, 240, 60), "Download New Version"))
        {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
            {
                UnityEngine.Application.OpenURL("http://www.gamestudio.example/Gems/downloads/MacOSX/Gems.zip");
            }
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
            {
                UnityEngine.Application.OpenURL("http://www.gamestudio.example/Gems/downloads/Windows/Gems.zip");
            }
            // On Linux the link goes through Shell.shell with xdg-open, not Application.OpenURL as
            // on the other two platforms.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.LinuxPlayer)
            {
                Shell.shell("xdg-open", "http://www.gamestudio.example/Gems/downloads/Linux/Gems.zip");
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
