/*
 * In the editor, waits three seconds and then renders this camera once, with fog off, into a
 * 2048-square texture, reads it back and saves it as a PNG named after the loaded scene under
 * Resources/maps. Outside the editor it only disables the camera.
 */
using UnityEngine;
using System.Collections;

/**
 * This class is for rendering the overhead map as a texture
 */
public class RenderMapTex : MonoBehaviour {
	void Awake () {
		
	}
	
	void Start () {
        if (Application.isEditor) {
            StartCoroutine(doCapture());
        } else {
            GetComponent<Camera>().enabled = false;
        }
	}
	
	IEnumerator doCapture() {
		yield return new WaitForSeconds(3);

        RenderSettings.fog = false;
		
        RenderTexture rt = new RenderTexture(2048, 2048, 24);
        GetComponent<Camera>().targetTexture = rt;
        GetComponent<Camera>().Render();
        // ReadPixels copies from the active render texture, so rt must be made active before the
        // read.
        RenderTexture.active = rt;
        Texture2D virtualPhoto = new Texture2D(2048, 2048, TextureFormat.RGB24, false);
        virtualPhoto.ReadPixels(new Rect(0, 0, 2048, 2048), 0, 0);
        virtualPhoto.Apply();

        RenderTexture.active = null; //can help avoid errors 

        GetComponent<Camera>().targetTexture = null;
        
        byte[] bytes = virtualPhoto.EncodeToPNG();
        System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/maps/" + Application.loadedLevelName + "_map.png", bytes);

        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;

        DestroyImmediate(rt);
        GetComponent<Camera>().enabled = false;

        // Fog is turned on afterwards whatever its earlier setting was.
        RenderSettings.fog = true;
	}
}
