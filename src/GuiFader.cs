/*
 * Fades the renderer color of this object from c1 to c2 in a coroutine and, when asked, back to
 * c1, then hides the object. startFade stores the colors, timing and callback in fields, sets the
 * first color and starts doFade, which reads those fields. The FadeStatusHandler hears three codes
 * in order: before the forward fade, when c2 is reached, and at the very end.
 */
using UnityEngine;
using System.Collections;

public class GuiFader : MonoBehaviour {

    /// <summary>
    /// Status codes passed to the handler: FADE0 before the forward fade, FADE1 once c2 is reached,
    /// FADE_DONE just before the element is hidden.
    /// </summary>
    public static int STATUS_FADE0 = 0;
    public static int STATUS_FADE1 = 1;
    public static int STATUS_FADE_DONE = 2;

    protected FadeStatusHandler notifyFadeStatus;
    protected Color c1 = new Color(1, 1, 1, 0);
    protected Color c2 = new Color(1, 1, 1, 1);
    protected float delayFadeStart = 0;
    protected bool reverseFade = true;    
    protected float fadeTime;

    public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, 
        FadeStatusHandler handler) {
        
        startFade(color1, color2, totalTime, doReverseFade, handler, 0);
    }
    
    public void startFade(Color color1, Color color2, float totalTime, bool doReverseFade, 
        FadeStatusHandler handler, float delayFadeStart) {
        
        c1 = color1;
        c2 = color2;
        reverseFade = doReverseFade;
        notifyFadeStatus = handler;
        this.delayFadeStart = delayFadeStart;
        
        // A reverse fade splits totalTime into two equal legs; totalTime 2 gives 1 second to reach
        // c2 and 1 second back to c1.
        if (reverseFade) {
            fadeTime = totalTime * 0.5f;
        } else {
            fadeTime = totalTime;
        }
        
        // If no renderer exists yet, doFade applies c1 once one appears.
        if (GetComponent<Renderer>() != null) {
            GetComponent<Renderer>().material.color = c1;
        }
        StartCoroutine(doFade());
    }

    IEnumerator doFade() {                                
        // Waits until the gui text art renderer component is available
        while(GetComponent<Renderer>() == null) {
            yield return null;
        }                
        
        GetComponent<Renderer>().material.color = c1;
        float currentTime = 0;
        bool done = false;
        // The element is shown before any delay, so it sits at c1 while waiting.
        SimpleGUIElement elem = GetComponent<SimpleGUIElement>();
        elem.show(true);	// show the element

        if(delayFadeStart > 0)
            yield return new WaitForSeconds(delayFadeStart);
        
        // configure the flash
        if (notifyFadeStatus != null) {
			notifyFadeStatus(STATUS_FADE0);
			yield return null;
		}

        // t is elapsed time over fadeTime, clamped at 1; with fadeTime 0.5 and frames of 0.02
        // seconds the lerp reaches c2 after 25 frames. A fadeTime of 0 divides to infinity, so the
        // fade ends on its first frame.
        while (!done) {
            currentTime += Time.deltaTime;
            float t = currentTime / fadeTime;
            if (t >= 1.0f) {
                t = 1.0f;
                done = true;
            }
            GetComponent<Renderer>().material.color = Color.Lerp(c1, c2, t);
            yield return null;
        }
        if (notifyFadeStatus != null) {
            notifyFadeStatus(STATUS_FADE1);
            yield return null;
        }
        // One frame passes after FADE1 before the reverse leg begins or, without one, before the
        // finishing notice.
        yield return null;
        if (!reverseFade) {
            yield return null;
        } else {
            currentTime = 0;
            done = false;
            while (!done) {
                currentTime += Time.deltaTime;
                float t = currentTime / fadeTime;
                if (t >= 1.0f) {
                    t = 1.0f;
                    done = true;
                }
                // The reverse leg runs the same clamped timing from c2 back to c1.
                GetComponent<Renderer>().material.color = Color.Lerp(c2, c1, t);
                yield return null;
            }
        }
        
        // notify text fader has completed
        if (notifyFadeStatus != null)
            notifyFadeStatus(STATUS_FADE_DONE);
        // Hiding comes after FADE_DONE is sent.
        elem.hide(true);
    }
}
