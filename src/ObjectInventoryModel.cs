/*
 * Shows or hides an inventory model by switching its renderer on or off, recomputing its screen
 * rect on show, and derives a center offset from the renderer bounds for top-left anchoring.
 */
using UnityEngine;

public class ObjectInventoryModel : SimpleObject {

    public override void onShow() {
        if (myRenderer != null) {
            myRenderer.enabled = true;
            calcScreenRect();
        }
    }
    public override void onHide() {
		if (myRenderer != null) {
            myRenderer.enabled = false;
        }
    }
	
	public override Vector3 getWorldOffsetCenter() {
		if (myRenderer == null) {
			return Vector3.zero;
		}
		
		if (anchorPoint == AnchorPoint.TOP_LEFT) {
			Vector3 offset = getWorldSize();
			
			// For TOP_LEFT, x is the distance from the transform to the bounds' left edge, y is
			// minus half the world height and z is zero; every other anchor gets zero.
			offset.x = this.myTransform.position.x - myRenderer.bounds.min.x;
            offset.z = 0;
            
			offset.y *= 0.5f;
			offset.y *= -1;
			return offset;
        } else if (anchorPoint == AnchorPoint.CENTER) {
            return Vector3.zero;
        }
		return Vector3.zero;
    }
}
