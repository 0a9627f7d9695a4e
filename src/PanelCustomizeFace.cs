/*
 * Binds the face sliders to head mesh modifiers of the current actor's model each time the
 * container is about to show. Each slider gets the modifier with the matching id. If the model has
 * no custom head modifier manager, the sliders get nothing.
 */
using UnityEngine;

public class PanelCustomizeFace : MonoBehaviour, ContainerListener {
    public BtnMeshModSlider sliderBrow;
    public BtnMeshModSlider sliderNose;
    public BtnMeshModSlider sliderMouth;
    public BtnMeshModSlider sliderJawWidth;
    public BtnMeshModSlider sliderJawLength;

    // cache container for faster processing
    protected SimpleGUIContainer		myContainer;

	void Start () {
		myContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
        if (myContainer != null) {
            myContainer.setContainerListener(this);
        }
    }

	public void preShowContents(SimpleGUIContainer container) {

        MeshModMgr mgr = PlayerInterface.instance.currentActor.gameModel.getCustomHeadMeshModMgr();
        if (mgr != null) {
            sliderBrow.addMeshModifier(mgr.getById("Brow"));
            sliderNose.addMeshModifier(mgr.getById("Nose"));
            sliderMouth.addMeshModifier(mgr.getById("Mouth"));
            sliderJawWidth.addMeshModifier(mgr.getById("JawWidth"));
            // The jaw-width slider drives two modifiers, so moving it changes both jaw width and
            // cheekbones.
            sliderJawWidth.addMeshModifier(mgr.getById("Cheekbone"));
            sliderJawLength.addMeshModifier(mgr.getById("JawLength"));
        }
    }

    public void preHideContents(SimpleGUIContainer container) {
    }

    public void selectionChanged(SimpleGUIContainer container) {
    }

	public void postShowContents(SimpleGUIContainer container) {

	}
}
