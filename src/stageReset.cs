using UnityEngine;

public class stageReset : MonoBehaviour {

	private float originalPos;

	void Awake () {
		originalPos = transform.localPosition.x;
	}

	//Reset To The Original Position When Enabled//
	void OnEnable () {
		// Only x is restored, and y and z keep whatever value they have when the object is re-enabled.
		transform.localPosition = new Vector3(originalPos, transform.localPosition.y, transform.localPosition.z);
	}
}
