/*
 * Disables vSync, which Unity needs before targetFrameRate applies, then keeps targetFrameRate
 * matching TargetFPS.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Utilities/FPS Lock")]
public class FPS_Lock : MonoBehaviour {

	public int TargetFPS;

	private void Start(){
		QualitySettings.vSyncCount = 0;
	}

	private void Update () {
	   	if (Application.targetFrameRate != TargetFPS) {
			Application.targetFrameRate = TargetFPS;
		}
	}
}
