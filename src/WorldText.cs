using UnityEngine;

/// <summary>
/// A line of text shown in the world above a transform (an NPC's remark), turned to the camera, and
/// hidden again after duration seconds or when its transform is gone.
/// </summary>
public class WorldText : MonoBehaviour
{
	public float duration = 3f;
	public TextMesh textMesh;

	protected Transform tTarget;
	protected Vector3 offset;
	protected float timeHide;

	void Awake()
	{
		if (textMesh == null)
		{
			textMesh = GetComponentInChildren<TextMesh>();
		}
		if (textMesh == null)
		{
			textMesh = gameObject.AddComponent<TextMesh>();
		}
	}

	public void setInfo(Transform tTarget, Vector3 offset, string text)
	{
		this.tTarget = tTarget;
		this.offset = offset;
		textMesh.text = text;
		timeHide = Time.time + duration;
		updatePosition();
	}

	void LateUpdate()
	{
		if (tTarget == null || Time.time >= timeHide)
		{
			gameObject.SetActive(false);
			return;
		}
		updatePosition();
	}

	protected void updatePosition()
	{
		if (tTarget == null)
		{
			return;
		}
		transform.position = tTarget.position + offset;
		if (CameraMgr.instance != null)
		{
			// faces the same way as the camera, so it reads straight on
			transform.rotation = CameraMgr.instance.tCamMain.rotation;
		}
	}
}
