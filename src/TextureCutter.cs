/*
 * Remaps the mesh's UVs once, in Start, so their 0 to 1 range covers only the pixel rectangle at
 * RecLocation of size RecSize in the main texture.
 */
using UnityEngine;

public class TextureCutter : MonoBehaviour {

    public Vector2 RecLocation;
    public Vector2 RecSize;

    private Texture MainTexture;
    private int Width;
    private int Height;

    private void Start() {
        MainTexture = GetComponent<Renderer>().material.mainTexture;
        Width = MainTexture.width;
        Height = MainTexture.height;
        Mesh Mesh = GetComponent<MeshFilter>().mesh;
        Vector2[] UVs = Mesh.uv;

        for (int i = 0; i < UVs.Length; i++) {
            Vector2 UV = UVs[i];
            // With Width 512, RecSize.x 128 and RecLocation.x 256, a u of 0 maps to 0.5 and a u of
            // 1 maps to 0.75.
            UV.x = (UV.x / (Width / RecSize.x)) + (RecLocation.x / Width);
            UV.y = (UV.y / (Height / RecSize.y)) + (RecLocation.y / Height);
            UVs[i] = UV;
        }
        Mesh.uv = UVs;
    }

    private void Update(){}
}
