/*
 * Holds a render texture with a width, height and component array in public fields, which the
 * constructor fills.
 */
using UnityEngine;

public class RenderTextureStruct
{

    #region Data Members

    public int Width;
    public int Height;
    public RenderTexture Texture;
    public Component[] Components;

    #endregion

    #region Constructor

    // Constructor with all parameters
    public RenderTextureStruct(int width, int height, RenderTexture texture, Component[] components)
    {
        Width = width;
        Height = height;
        Texture = texture;
        // Keeps the caller's array reference, so later edits to that array show up here too.
        Components = components;
    }
    #endregion
}
