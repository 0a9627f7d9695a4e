/*
 * Maps an icon index to a square cell of an atlas laid out iconsPerRow per row, then writes that
 * cell's UVs into a mesh; Awake must have run before configure.
 */
using UnityEngine;

public class IconConfigMgr : MonoBehaviour
{
    public Material iconMaterial;
    public int iconsPerRow = 8;

    protected int imageWidth;
    protected int imageHeight;
    protected int iconSizePixels;
    protected float uvSize;

    void Awake()
    {
        imageWidth = iconMaterial.mainTexture.width;
        imageHeight = iconMaterial.mainTexture.height;
        iconSizePixels = imageWidth / iconsPerRow;
        uvSize = iconSizePixels / (float)imageWidth;
    }

    public void configure(SimpleGUIMesh elem, int iconId)
    {
        elem.uvLL = calcUV(iconId);
        elem.uvSize = new Vector2(uvSize, uvSize);
        elem.updateUVs(elem.uvLL, elem.uvLL+elem.uvSize);
        elem.updateMesh();
    }

    protected Vector2 calcUV(int index)
    {
        // With iconsPerRow 8 and a 512-wide texture, cells are 64 pixels and uvSize is 0.125;
        // index 10 gives row 1, column 2 and UV (0.25, 0.125).
        int iy = index / iconsPerRow;
        int ix = index % iconsPerRow;
        return new Vector2(ix*uvSize, iy*uvSize);
    }
}
