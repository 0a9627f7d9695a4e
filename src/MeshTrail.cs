/*
 * Draws a ribbon mesh swept between this transform and tTrailBottom for a set time. Each frame the
 * coroutine adds curved sections between the last recorded edge and the current one. It drops
 * sections older than sectionDuration and rebuilds the mesh, with colours and u coordinates going
 * from start to end by age. The list keeps the newest section at index 0. When the duration ends,
 * both the list and the mesh are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeshTrail : MonoBehaviour
{
	public Transform tTrailBottom;

	public Material trailMaterial;

	public float sectionDuration = 0.5f;

	public Color startColor = Color.white;

	public Color endColor = new Color(1f, 1f, 1f, 0f);

	protected Mesh mesh;

	protected Vector3[] vertices;

	protected Color[] colors;

	protected Vector2[] uv;

	/// <summary>
	/// Ordered newest first: index 0 is the latest edge and the end of the list is the oldest.
	/// </summary>
	protected List<TrailSection> sections = new List<TrailSection>();

	protected TrailSection currentSection;

	protected Matrix4x4 localSpaceTransform;

	/// <summary>
	/// Number of sections inserted for each new frame.
	/// </summary>
	protected int sectionDiv = 4;

	protected float tLocal;

	protected float curveFactor1;

	protected float curveFactor2;

	protected Vector3 localUp;

	protected TrailSection sectionLast;

	protected Transform myTransform;

	private void Awake()
	{
		MeshFilter meshFilter = base.gameObject.AddComponent<MeshFilter>();
		mesh = meshFilter.mesh;
		base.gameObject.AddComponent<MeshRenderer>();
		base.GetComponent<Renderer>().material = trailMaterial;
		myTransform = base.transform;
	}

	private void Start()
	{
	}

	public void showTrail(float duration)
	{
		StartCoroutine(doShowTrail(duration));
	}

	protected IEnumerator doShowTrail(float duration)
	{
		sections.Clear();
		bool done = false;
		float timeElapsed = 0f;
		addTrailSection(0f);
		while (!done)
		{
			// The oldest sections sit at the end, so trimming from the end stops at the first
			// section still young enough. With a duration of 0.5 at time 1.2, a section stamped
			// 0.6 goes and one stamped 0.8 stays.
			while (sections.Count > 0 && timeElapsed > sections[sections.Count - 1].time + sectionDuration)
			{
				sections.RemoveAt(sections.Count - 1);
			}
			// A quad needs at least two sections.
			if (sections.Count > 1)
			{
				buildMesh(timeElapsed);
			}
			timeElapsed += Time.deltaTime;
			if (timeElapsed >= duration)
			{
				done = true;
			}
			yield return null;
			// Added after the yield, so the new section records the next frame's elapsed time and
			// transform.
			addTrailSection(timeElapsed);
		}
		sections.Clear();
		mesh.Clear();
	}

	protected void addTrailSection(float currentTime)
	{
		if (sections.Count == 0)
		{
			TrailSection section;
			section = new TrailSection();
			section.p1 = myTransform.position;
			section.p2 = tTrailBottom.position;
			section.time = currentTime;
			sections.Insert(0, section);
			return;
		}
		// The newest section is the start point for the new sections.
		sectionLast = sections[0];
		localUp = myTransform.TransformDirection(Vector3.up);
		// The bulge height is 7.5% of how far each edge moved since the last section, so faster
		// swings curve more; a 2-unit move gives 0.15.
		curveFactor1 = 0.075f * Vector3.Distance(sectionLast.p1, myTransform.position);
		curveFactor2 = 0.075f * Vector3.Distance(sectionLast.p2, tTrailBottom.position);
		for (int i = 0; i < sectionDiv; i++)
		{
			TrailSection section;
			section = new TrailSection();
			// With sectionDiv 4, tLocal runs 0.25, 0.5, 0.75, 1. The last section lands on the
			// current edge, where sin(π) adds almost no bulge.
			tLocal = (float)(i + 1) * (1f / (float)sectionDiv);
			section.p1 = Vector3.Slerp(sectionLast.p1, myTransform.position, tLocal);
			// The bulge points along this object's up direction and is largest at tLocal 0.5.
			section.p1 += localUp * Mathf.Sin(tLocal * ((float)Math.PI)) * curveFactor1;
			section.p2 = Vector3.Slerp(sectionLast.p2, tTrailBottom.position, tLocal);
			section.p2 += localUp * Mathf.Sin(tLocal * ((float)Math.PI)) * curveFactor2;
			// Section times are interpolated too, so the fade by age is smooth across the new
			// sections.
			section.time = Mathf.Lerp(sectionLast.time, currentTime, tLocal);
			sections.Insert(0, section);
		}
	}

	protected void buildMesh(float currentTime)
	{
		mesh.Clear();
		vertices = new Vector3[sections.Count * 2];
		colors = new Color[sections.Count * 2];
		uv = new Vector2[sections.Count * 2];
		currentSection = sections[0];
		// Sections are stored in world space, and the mesh is drawn under this transform, so
		// vertices are converted to local space.
		localSpaceTransform = base.transform.worldToLocalMatrix;
		for (int i = 0; i < sections.Count; i++)
		{
			currentSection = sections[i];
			float age = 0f;
			// The newest section keeps age 0, so the leading edge uses startColor and u 0.
			if (i != 0)
			{
				age = Mathf.Clamp01((currentTime - currentSection.time) / sectionDuration);
			}
			// Each section gives two vertices: the bottom point at the even index and the top
			// point at the odd one.
			vertices[i * 2] = localSpaceTransform.MultiplyPoint(currentSection.p2);
			vertices[i * 2 + 1] = localSpaceTransform.MultiplyPoint(currentSection.p1);
			uv[i * 2] = new Vector2(age, 0f);
			uv[i * 2 + 1] = new Vector2(age, 1f);
			Color color = Color.Lerp(startColor, endColor, age);
			colors[i * 2] = color;
			colors[i * 2 + 1] = color;
		}
		// Each neighbouring pair of sections forms a quad of two triangles; 3 sections give 2
		// quads and 12 indices.
		int[] triangles = new int[(sections.Count - 1) * 2 * 3];
		for (int j = 0; j < triangles.Length / 6; j++)
		{
			// For j 0 the triangles are (0,1,2) and (2,1,3), joining section 0 to section 1.
			triangles[j * 6] = j * 2;
			triangles[j * 6 + 1] = j * 2 + 1;
			triangles[j * 6 + 2] = j * 2 + 2;
			triangles[j * 6 + 3] = j * 2 + 2;
			triangles[j * 6 + 4] = j * 2 + 1;
			triangles[j * 6 + 5] = j * 2 + 3;
		}
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}
}
