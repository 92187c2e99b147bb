using UnityEngine;

/// <summary>
/// Scene art: one icon and glow colour per gem (index gemId - 1), the special gem, claw and coin.
/// </summary>
public class UIIconsData : Singleton<UIIconsData>
{
    public Sprite[] GemsIcons;
    public Color[] GemIconGlowColor;
    public Sprite specialGem;
    public Color specialGemGlowColor;
    public Sprite clawOpen;
    public Sprite clawClose;
    public Sprite coin;
}
