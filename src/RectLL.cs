using UnityEngine;

/// <summary>
/// Screen rectangle kept as its lower left corner plus width and height, in pixels with y up.
/// </summary>
public class RectLL
{
	public float left;
	public float bottom;
	public float width;
	public float height;

	public RectLL()
	{
	}

	public RectLL(float left, float bottom, float width, float height)
	{
		Set(left, bottom, width, height);
	}

	public void Set(float left, float bottom, float width, float height)
	{
		this.left = left;
		this.bottom = bottom;
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// Edges count as inside.
	/// </summary>
	public bool Contains(Vector2 pos)
	{
		if (pos.x < left) return false;
		if (pos.x > left + width) return false;
		if (pos.y < bottom) return false;
		if (pos.y > bottom + height) return false;
		return true;
	}

	/// <summary>
	/// Grows the rect by dx and dy in total, half on each side, so the centre stays put.
	/// </summary>
	public void expand(float dx, float dy)
	{
		left -= dx * 0.5f;
		bottom -= dy * 0.5f;
		width += dx;
		height += dy;
	}

	/// <summary>
	/// Becomes the smallest rect holding both this rect and other.
	/// </summary>
	public void merge(RectLL other)
	{
		float right = Mathf.Max(left + width, other.left + other.width);
		float top = Mathf.Max(bottom + height, other.bottom + other.height);
		left = Mathf.Min(left, other.left);
		bottom = Mathf.Min(bottom, other.bottom);
		width = right - left;
		height = top - bottom;
	}

	public float getWidth()
	{
		return width;
	}

	public float getHeight()
	{
		return height;
	}

	public Vector2 getSize()
	{
		return new Vector2(width, height);
	}

	public Vector2 getCenter()
	{
		return new Vector2(left + width * 0.5f, bottom + height * 0.5f);
	}

	public Vector2 getLowerLeft()
	{
		return new Vector2(left, bottom);
	}

	public Vector2 getUpperLeft()
	{
		return new Vector2(left, bottom + height);
	}

	public Vector2 getUpperRight()
	{
		return new Vector2(left + width, bottom + height);
	}

	public override string ToString()
	{
		return "(" + left + ", " + bottom + ", " + width + ", " + height + ")";
	}
}
