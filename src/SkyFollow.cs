/*
 * Keeps the sky object under the main camera in x and z each LateUpdate. It sets the height to the
 * main actor plus yOffset unless fixedY or the test camera mode is on.
 */
using UnityEngine;

public class SkyFollow : MonoBehaviour 
{
	public bool fixedY;
	
	public float yOffset = -50f;
	
	protected Shader defaultShader;
	protected Transform myTransform;
	protected Vector3 pos;
	
	void Start() 
	{
		myTransform = transform;
		pos = myTransform.position;
	}
	
	void LateUpdate() 
	{
		if (PlayerDataMgr.instance!=null) {
			pos.x = CameraMgr.instance.tCamMain.position.x;
			pos.z = CameraMgr.instance.tCamMain.position.z;
			if (!fixedY && !TestCam.testMode) {
				pos.y = PlayerDataMgr.instance.mainActor.myTransform.position.y + yOffset;
			}
			myTransform.position = pos;
		}
	}
}
