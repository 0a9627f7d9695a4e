/*
 * On start, saves the assigned texture as "<name>_PNG.png" under Application.dataPath.
 */
using UnityEngine;
using System.IO;

public class EncodeToPNG : MonoBehaviour {

	public Texture2D tex;

	
	void Start() 
	{
		byte[] bytes = tex.EncodeToPNG();
		System.IO.File.WriteAllBytes(Application.dataPath+"/"+tex.name+"_PNG.png", bytes);
	}
	
	void Update() {}
}
