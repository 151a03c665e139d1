using UnityEngine;

public class MinoManager : MonoBehaviour
{
    public enum MinoColor
    {
        Grey,
        Soul
    }

    // Public Vars
    public Sprite GreySprite;               // Settled mino
    public Sprite SoulSprite;               // Mino of a cleared row
    public Material GlowMaterial;

    // Gets the sprite of the mino color
    public Sprite GetMinoSprite(MinoColor ColorType)
    {
        return ColorType == MinoColor.Grey ? GreySprite : SoulSprite;
    }
}
