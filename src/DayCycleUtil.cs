/*
 * Keyframe helpers shared by the day-cycle components. Each create method builds an array whose
 * last key equals its first, so the cycle wraps without a jump. Each calc method turns a day
 * fraction into a pair of adjacent keys plus a blend factor. With k keys the day splits into k - 1
 * equal segments.
 */
using UnityEngine;

public class DayCycleUtil
{
    public static Vector3[] createPosSet(Vector3 startPos, 
                                         Vector3[] otherPos)
    {
        // N waypoints give N + 2 keys, with the start both first and last.
        int len = 2 + otherPos.Length;
        
        Vector3[] posSet = new Vector3[len];

        // first placeholder
        posSet[0] = startPos;

        // middle options
        for (int i = 0; i < otherPos.Length; i ++)
        {
            posSet[i + 1] = otherPos[i];
        }

        posSet[len - 1] = startPos;

        return posSet;
    }

    public static Vector3 calcPos(float tDay, 
                                  Vector3[] posSet)
    {
        int highIndex = posSet.Length - 1;
        float a = 1.0f / highIndex;
        // With 4 keys, a is 1/3. At tDay 0.5 the index is 1, so keys 1 and 2 are used.
        int index = (int)(tDay / a);
        // The clamp keeps index + 1 inside the array when tDay reaches or passes the top of the
        // range.
        index = Mathf.Clamp(index, 0, posSet.Length - 2);
        
        // The remainder divided by a is the position inside the segment. At tDay 0.5 with a = 1/3
        // it is 0.5, the midpoint.
        return Vector3.Lerp(posSet[index], posSet[index + 1], (tDay % a) / a);
    }

    public static Color[] createColorSet(Color[] otherColors)
    {
        // This version has no separate start key. N colours give N + 1 keys, and the first colour
        // is repeated at the end. Callers pass only non-empty arrays, because otherColors[0] would
        // throw on an empty one.
        int len = 1 + otherColors.Length;
        
        Color[] colorSet = new Color[len];
        for (int i = 0; i < otherColors.Length; i ++)
        {
            colorSet[i] = otherColors[i];
        }
        colorSet[len - 1] = otherColors[0];
        return colorSet;
    }

	public static Color[] createColorSet(Color startColor,
                                         Color[] otherColors)
    {
        // thiss version is for the ones where you preset the range.

        int len = 2 + otherColors.Length;
        
        Color[] colorSet = new Color[len];
        
        // first placeholder
        colorSet[0] = startColor;
        
        // middle options
        for (int i = 0; i < otherColors.Length; i ++)
        {
            colorSet[i + 1] = otherColors[i];
        }
        
        colorSet[len - 1] = startColor;
        
        return colorSet;
    }
    
    public static Color calcColor(float tDay, 
                                  Color[] colorSet)
    {
        int highIndex = colorSet.Length - 1;
        float a = 1.0f / highIndex;
        
        // The same mapping as calcPos. For example, 3 keys give a = 0.5, and tDay 0.75 uses keys 1
        // and 2 at a blend of 0.5.
        int index = (int)(tDay / a);
        index = Mathf.Clamp(index, 0, colorSet.Length - 2);
        
        return Color.Lerp(colorSet[index], colorSet[index + 1], (tDay % a) / a);
    }
    
    public static float[] createFloatSet(float[] otherValues)
    {
        // The same first-value-repeated scheme as the one-argument colour set, so an empty input
        // is not allowed here either.
        int len = 1 + otherValues.Length;
        
        float[] floatSet = new float[len];
        for (int i = 0; i < otherValues.Length; i ++)
        {
            floatSet[i] = otherValues[i];
        }
        
        floatSet[len - 1] = otherValues[0];
        
        return floatSet;
    }
    
	public static float[] createFloatSet(float startValue, 
                                         float[] otherValues)
    {
        int len = 2 + otherValues.Length;
        
        float[] floatSet = new float[len];
        
        // first placeholder
        floatSet[0] = startValue;
        
        // middle options
        for (int i = 0; i < otherValues.Length; i ++)
        {
            floatSet[i + 1] = otherValues[i];
        }
        
        floatSet[len - 1] = startValue;
        
        return floatSet;
    }
    
    public static float calcFloat(float tDay, 
                                  float[] valueSet)
    {
        int highIndex = valueSet.Length - 1;
        float a = 1.0f / highIndex;
        
        // The same segment mapping as calcColor, applied with Mathf.Lerp.
        int index = (int)(tDay / a);
        index = Mathf.Clamp(index, 0, valueSet.Length - 2);
        
        return Mathf.Lerp(valueSet[index], valueSet[index + 1], (tDay % a) / a);
    }

    public static Texture[] createTextureSet(Texture startTex, 
                                             Texture[] otherTextures)
    {
        // N textures give N + 2 entries, so there are N + 1 buckets.
        int len = 2 + otherTextures.Length;
        
        Texture[] texSet = new Texture[len];
        
        // first placeholder
        texSet[0] = startTex;
        
        // middle options
        for (int i = 0; i < otherTextures.Length; i ++)
        {
            texSet[i + 1] = otherTextures[i];
        }
        
        texSet[len - 1] = startTex;
        
        return texSet;
    }
    
    public static int calcCurrentIndex(float tDay, int totalBuckets)
    {
        float a = 1.0f / totalBuckets;
        int index = (int)(tDay / a);
        // totalBuckets is the entry count minus one. Clamping to totalBuckets - 1 keeps index + 1
        // a valid entry.
        index = Mathf.Clamp(index, 0, totalBuckets - 1);
        return index;
    }
    
    public static float calcCurrentIndexRatio(float tDay, int totalBuckets)
    {
        float a = 1.0f / totalBuckets;
        // This is the fraction through the current bucket. Three buckets at tDay 0.5 give 0.5.
        return ((tDay % a) / a);
    }
}
