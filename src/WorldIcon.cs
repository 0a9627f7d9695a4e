using UnityEngine;

public class WorldIcon : MonoBehaviour {

	// This mesh defines the surface that appears as the selection target.
	public GameObject objIcon;
	// This color identifies when the surface should be the default color.
	public Color colorDefault;
	public Texture texDefault;
	public Texture texAlternate;
	
	// This text mesh represents the caption for the selection target.
	public TextMesh txtMesh;
	public TextMesh txtMeshShadow;

	/// <summary>
	/// Without a default texture, the icon's material texture at start is kept as the default.
	/// </summary>
	void Start() {
		if (texDefault == null) {
			texDefault = objIcon.GetComponent<Renderer> ().material.mainTexture;
		}
	}
	
	/// <summary>
	/// Sets the icon's own material texture and colour, then the same caption on both the text and
	/// shadow meshes.
	/// </summary>
	public void setInfo(Texture texIcon, Color c, string text) {
		objIcon.GetComponent<Renderer> ().material.mainTexture = texIcon;
		objIcon.GetComponent<Renderer> ().material.color = c;
		setInfo (text);
	}
	public void setInfo(string text) {
		txtMesh.text = text;
		txtMeshShadow.text = text;
	}
}
