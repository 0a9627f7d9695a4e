using UnityEngine;

/// <summary>
/// A GUI mesh of one textured quad of world size `size`, built around the anchor point.
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleQuad")]
public class SimpleQuad : SimpleGUIMesh
{
	protected Vector2 meshScale = Vector2.one;
	protected bool scaleLeftToRight = true;

	public override void init()
	{
		if (initialized) return;

		base.init();

		initMeshSize();
		if (sizeIsScreenRel)
		{
			size = screenSizeToWorldSize(relToScreen(size));
			sizeIsScreenRel = false;
		}
		createQuad();
		updatePosition();
	}

	/// <summary>
	/// (Re)builds the quad mesh from size, meshScale and the UVs.
	/// </summary>
	public void createQuad()
	{
		createMesh();
		allocateQuads(1);

		Vector2 ll;
		Vector2 ur;
		getQuadCorners(out ll, out ur);

		// A scaled quad shows the matching part of the texture rather than squeezing it.
		Vector2 uvScaled = new Vector2(uvSize.x * meshScale.x, uvSize.y * meshScale.y);
		Vector2 uvStart = uvLL;
		if (!scaleLeftToRight) uvStart.x = uvLL.x + uvSize.x - uvScaled.x;
		addQuad(uvStart, uvStart + uvScaled, ll, ur);
		updateMesh();
		calcScreenRect();
	}

	/// <summary>
	/// Quad corners relative to the anchor point for the full size; meshScale shrinks the width
	/// from the right edge (left to right) or from the left edge.
	/// </summary>
	protected void getQuadCorners(out Vector2 ll, out Vector2 ur)
	{
		if (anchorPoint == AnchorPoint.CENTER)
		{
			ll = new Vector2(-size.x * 0.5f, -size.y * 0.5f);
		}
		else if (anchorPoint == AnchorPoint.CENTER_LEFT)
		{
			ll = new Vector2(0, -size.y * 0.5f);
		}
		else
		{
			ll = new Vector2(0, -size.y);
		}
		ur = ll + size;

		if (scaleLeftToRight)
		{
			ur.x = ll.x + size.x * meshScale.x;
		}
		else
		{
			ll.x = ur.x - size.x * meshScale.x;
		}
		ur.y = ll.y + size.y * meshScale.y;
	}

	public void setSize(Vector2 newSize)
	{
		size = newSize;
		if (myMesh != null) createQuad();
		else calcScreenRect();
	}

	/// <summary>
	/// Shows the fraction s of the quad, shrinking toward the right edge.
	/// </summary>
	public void meshScaleParametric(Vector2 s)
	{
		meshScale = s;
		scaleLeftToRight = false;
		if (myMesh != null) createQuad();
	}

	/// <summary>
	/// Shows the fraction s of the quad, growing from the left edge.
	/// </summary>
	public void meshScaleParametricLeftToRight(Vector2 s)
	{
		meshScale = s;
		scaleLeftToRight = true;
		if (myMesh != null) createQuad();
	}

	/// <summary>
	/// Sizes the quad to its label plus padding, in world units.
	/// </summary>
	public void resizeToLabel(float padX, float padY)
	{
		if (textLabel == null) return;
		setSize(textLabel.getWorldSize() + new Vector2(padX, padY));
		positionLabel();
	}

	public override void updateUVs(Vector2 lowerLeftUV, Vector2 upperRightUV)
	{
		uvLL = lowerLeftUV;
		uvSize = upperRightUV - lowerLeftUV;
		if (myMesh != null) createQuad();
	}
}
