/*
 * Applies a configurable set of visual and audio effects to a GUI element whenever execute is
 * called. Running animations are halted first. A mesh, or each mesh child of a container, can then
 * get swapped UVs, a new colour and a colour animation. The element itself can then be placed,
 * animated along a path, and have its local position and scale animated, and a sound can be
 * scheduled. Start prepares the AudioSource that playSound uses after the delay.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/GUIEffectBasic")]
public class GUIEffectBasic : GUIEffect
{
    public bool doUpdateUVs;
    public UvSet uvSet;
    /// <summary>
    /// UV_1 takes the rectangle from uvLL and UV_2 from uv2LL; both use the same uvSize extent.
    /// </summary>
    public enum UvSet { UV_1=0, UV_2=1}
    public bool doSetMeshColor;
    public Color targetColor;
    public bool doAnimateColor;
    public float animColorDelayTime;
    public Color[] animColors;
    public float[] animColorTimes;

    public bool doSetPos;
    public Vector2 targetPos;
    public bool doAnimateToPos;
    public float animDelayTime;
    public Vector2[] animPositions;
    public float[] animTimes;
    public TransformAnimator.TransformOp positionOp;
    public Vector3 vPos1;
    public Vector3 vPos2;
    public float posAnimTime = 0.3f;
    public TransformAnimator.TransformOp scaleOp;
    public Vector3 vScale1 = new Vector3(1, 1, 1);
    public Vector3 vScale2 = new Vector3(1, 1, 1);
    public float scaleAnimTime = 0.3f;
    public bool doRotate;
    public float rotSpeed;
    public Vector3 vRotateAxis;

    public bool doSound;
    public float soundDelayTime;
    public AudioClip soundClip;
    protected AudioSource audioSrc;

    void Start()
    {
        if (doSound)
        {
            if (soundClip != null)
            {
                // An existing AudioSource is reused; one is added only when missing, and only when
                // sound is enabled with a clip set at Start.
                audioSrc = GetComponent<AudioSource>();
                if (audioSrc == null)
                {
                    audioSrc = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
                }
            }
        }
    }

    public override void execute(SimpleGUIElement elem)
    {
        elem.stopAnimation();
        if (elem is SimpleGUIMesh)
        {
            doMeshEffect((SimpleGUIMesh)elem);
        }
        else if (elem is SimpleGUIContainer)
        {
            SimpleGUIContainer container = (SimpleGUIContainer)elem;
            // Only children that are SimpleGUIMesh get mesh effects, each with its own animation
            // stopped first; other child types are skipped.
            foreach (SimpleGUIElement child in container.getChildren())
            {
                if (child is SimpleGUIMesh)
                {
                    child.stopAnimation();
                    doMeshEffect((SimpleGUIMesh)child);
                }
            }
        }

        if (doSetPos)
        {
            elem.setPositionGuiRelative(targetPos);
        }
        
        if (doAnimateToPos)
        {
            SimpleGUIElementAnimator animator = new SimpleGUIElementAnimator(
			        animDelayTime, animPositions, animTimes);
            elem.animateToPositionGuiRelative(animator);
        }

        if (positionOp != TransformAnimator.TransformOp.NONE)
        {
            // Both endpoints are offsets from the current local position, e.g. localPosition
            // (10,0,0) with vPos2 (0,5,0) ends at (10,5,0).
            elem.animateLocalPos(positionOp, elem.getTransform().localPosition+vPos1, 
                elem.getTransform().localPosition+vPos2, 0, posAnimTime);
        }
        if (scaleOp != TransformAnimator.TransformOp.NONE)
        {
            // Unlike position, the scale endpoints are absolute values, not offsets.
            elem.animateScale(scaleOp, vScale1, vScale2, 0, scaleAnimTime);
        }
        if (doSound)
        {
            // Invoke finds playSound by its name, so renaming that method silently stops the
            // sound.
            Invoke("playSound", soundDelayTime);
        }
    }

    protected void doMeshEffect(SimpleGUIMesh guiMesh)
    {
        if (doUpdateUVs)
        {
            if(uvSet==UvSet.UV_1)
            {
                // The rectangle runs from the lower-left corner to that corner plus uvSize, e.g.
                // uvLL (0.25,0.5) and uvSize (0.125,0.125) give an upper corner of (0.375,0.625).
                guiMesh.updateUVs(guiMesh.uvLL, guiMesh.uvLL + guiMesh.uvSize);
            }
            else
            {
                guiMesh.updateUVs(guiMesh.uv2LL, guiMesh.uv2LL + guiMesh.uvSize);
            }
        }
        if (doSetMeshColor)
        {
            guiMesh.setColor(targetColor);
        }
        if (doUpdateUVs || doSetMeshColor)
        { 
            // A single rebuild applies both the UV and colour changes together.
            guiMesh.updateMesh();
        }
        if (doAnimateColor)
        {
            SimpleGUIElementAnimator animator = new SimpleGUIElementAnimator(
        animColorDelayTime, animColors, animColorTimes);
            guiMesh.animateColors(animator);
        }
    }

    public void playSound()
    {
        if (soundClip != null)
        {
            // audioSrc is only assigned in Start, when doSound and soundClip were both set at that
            // time.
            audioSrc.PlayOneShot(soundClip);
        }
    }
}
