/*
 * Fills a quad horizontally to a percentage by scaling its mesh between offsetZero and offsetFull,
 * and shows or hides it together with its background.
 */
using UnityEngine;

public class GuiProgressBar : MonoBehaviour
{
    public float offsetZero;
    public float offsetFull = 1f;

    public SimpleQuad quadBackground;

    public int varPercent;

    public bool isLeftToRight;

    public bool hideIfZero;

    protected bool visible;

    protected SimpleQuad quad;
    protected float total;

    protected Vector2 meshScale;

    private bool increase;

    // Use this for initialization
    private void Start()
    {
        init();

    }

    protected void init()
    {
        quad = GetComponent<SimpleQuad>();
        // total is the span of scales from empty to full; init also zeroes varPercent.
        total = (offsetFull-offsetZero);

        varPercent = 0;
    }

    public void forceReset()
    {
        varPercent = 0;
    }

    public void showProgress(int percent)
    {
        if(quad.isEnabled == false)
        {
            quad.show(true);
        }

        if(quadBackground.isEnabled == false)
        {
            quadBackground.show(true);
        }

        varPercent = percent;

        meshScale.y = 1f;

        // Scale x is offsetZero plus percent/100 times the span: with offsetZero 0.1 and
        // offsetFull 0.9, 40 gives 0.1 + 0.4 × 0.8 = 0.42. Values outside 0 to 100 are not clamped
        // here.
        float pct = varPercent*0.01f;
        meshScale.x = offsetZero+pct*total;
        if(isLeftToRight == true)
        {
            quad.meshScaleParametricLeftToRight(meshScale);
        }
        else
        {
            quad.meshScaleParametric(meshScale);
        }
    }

    public void hideProgress()
    {
        if(quad.isEnabled == true)
        {
            quad.hide(true);
        }

        if(quadBackground.isEnabled == true)
        {
            quadBackground.hide(true);
        }
    }

    /// <summary>
    /// Steps varPercent one toward the current end and reverses at 100 or 0, returning the end
    /// value once as it turns.
    /// </summary>
    protected int getTestPercent()
    {
        if(increase == true)
        {
            if(varPercent < 100)
            {
                return varPercent+1;
            }
            else
            {
                increase = false;
                return varPercent;
            }
        }
        else
        {
            if(varPercent > 0)
            {
                return varPercent-1;
            }
            else
            {
                increase = true;
                return varPercent;
            }
        }
    }
}
