/*
 * After the first event it waits delayTime of GUI real time, then loads levelName with
 * Application.LoadLevel.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("SimpleGUI/BtnLoadLevel")]
public class BtnLoadLevel : SimpleEventHandler {

    //level name in unity project
    public string levelName;

    protected AsyncOperation op;

	//delay time so button animations can finish
	public float delayTime = 1.0f;

	protected bool hasFired;

    void Awake() {
		hasFired = false;
    }

    public override void onEvent(SimpleGUIElement elem) {

		print("on envent btnLoadLevel");
		if (hasFired) {
			return;
		}


		StartCoroutine(waitForGuiTime(delayTime));
    }

	/// <summary>
	/// Adds timeDeltaReal each frame: a 1.0 delay at 0.02 per frame finishes after 50 frames.
	/// </summary>
	public IEnumerator waitForGuiTime(float t) {
		float timeElapsed = 0.0f;
		while (timeElapsed < t) {
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			yield return null;
		}

		onFire();
	}

	public void onFire() {
		Application.LoadLevel(levelName);
	}


    public IEnumerator waitForLoad() {

        while (!op.isDone) {
            print("Progress: " + op.progress);
            yield return null;
        }

        print("load level done");
    }
}
