/*
 * Holds the data for a GUI element animation: a start delay plus target positions or target
 * colours, paired by index with animation times. The single-position constructor wraps its values
 * in one-element arrays. The array constructors keep the caller's arrays by reference, so later
 * changes to them show up here.
 */
using UnityEngine;

//Simple Animator for GUI Elements
public class SimpleGUIElementAnimator
{
    public Vector2[] positions;
    public Color[] colors;
    public float[] animTimes;
    public float startDelay;

    public SimpleGUIElementAnimator(float startDelay, Vector2 targetRelPos, float animTime)
    {
        this.startDelay = startDelay;
        positions = new Vector2[1];
        positions[0] = targetRelPos;
        animTimes = new float[1];
        animTimes[0] = animTime;
    }

    public SimpleGUIElementAnimator(float startDelay, Vector2[] targetRelPos, float[] animTimes)
    {
        this.startDelay = startDelay;
        positions = targetRelPos;
        this.animTimes = animTimes;
    }

    public SimpleGUIElementAnimator(float startDelay, Color[] targetColors, float[] animTimes)
    {
        this.startDelay = startDelay;
        colors = targetColors;
        this.animTimes = animTimes;
    }
}
