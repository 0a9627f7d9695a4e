/*
 * Keeps one camera object, kept across scene loads, that renders only on request. capture turns it
 * on, picks layers and lens settings for a framed portrait or a plain screenshot, and parents it
 * to the given transform. It then renders into a temporary RenderTexture, copies the pixels into
 * texCapture, turns the camera, light and frame back off and returns PNG bytes.
 */
using UnityEngine;

/**
 * Renders a gameobject with specific layer to a texture and then converts that to a 2D texture
 * 
 * 
 */
public class CaptureRenderTex : MonoBehaviour {

	/// <summary>
	/// Set in Awake; the last instance awoken wins.
	/// </summary>
	public static CaptureRenderTex instance;
		
	public GameObject objFrameRoot;
	public Texture2D texCapture;

	public LayerMask layerMaskPortrait;
	public LayerMask layerMaskScreenshot;
	
	protected float fov;
	protected float near;
	protected float far;
	
	protected RenderTexture renderTex;
	
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
		
		// Disabled so it renders only through the explicit Render call in capture.
		GetComponent<Camera>().enabled = false;
		
		objFrameRoot.SetActive(false);
		
		instance = this;
		
		// Saves the inspector lens values because screenshot captures overwrite them with the main
		// camera's; portrait captures restore them.
		near = GetComponent<Camera>().nearClipPlane;
		far = GetComponent<Camera>().farClipPlane;
		fov = GetComponent<Camera>().fieldOfView;
	}
		
	public byte[] capture ( Transform t, bool enableCaptureLight, bool enableFrame ) {
		
		GetComponent<Camera>().enabled = true;
		
		objFrameRoot.SetActive(enableFrame);
		
		if(enableFrame == true ) { 
			GetComponent<Camera>().cullingMask = layerMaskPortrait.value;
			GetComponent<Camera>().nearClipPlane = near;
			GetComponent<Camera>().farClipPlane = far;
			GetComponent<Camera>().fieldOfView = fov;			
		}
		else {
			GetComponent<Camera>().cullingMask = layerMaskScreenshot.value;
			GetComponent<Camera>().fieldOfView = CameraMgr.instance.camMain.fieldOfView;
			GetComponent<Camera>().farClipPlane = CameraMgr.instance.camMain.farClipPlane;
			GetComponent<Camera>().nearClipPlane = CameraMgr.instance.camMain.nearClipPlane;
		}
		
		GetComponent<Light>().enabled = enableCaptureLight;
		
		GetComponent<Camera>().transform.position = t.position;
		GetComponent<Camera>().transform.rotation = t.rotation;
		// The camera stays parented to t after capture.
		GetComponent<Camera>().transform.parent = t;
				
		// Sized to texCapture with a 24-bit depth buffer.
		RenderTexture renderTex = new RenderTexture(texCapture.width, texCapture.height, 24);
		
		GetComponent<Camera>().targetTexture = renderTex;
		GetComponent<Camera>().Render();
		
		
		// ReadPixels reads from the active RenderTexture, so it must be set first.
		RenderTexture.active = renderTex;
		texCapture.ReadPixels(new Rect(0, 0, texCapture.width, texCapture.height), 0 ,0);
		texCapture.Apply();
		
		
		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		// Active and target are cleared before the texture is destroyed.
		DestroyImmediate(renderTex);
		
		
		GetComponent<Camera>().enabled = false;
		GetComponent<Light>().enabled = false;
		
		objFrameRoot.SetActive(false);
		
		// Each call overwrites the same shared texCapture before encoding.
		return texCapture.EncodeToPNG();
	}
}
