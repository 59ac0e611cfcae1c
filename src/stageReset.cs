using UnityEngine;

public class stageReset : MonoBehaviour {

	private float originalPos;

	void Awake () {
		originalPos = transform.localPosition.x;
	}

	//Reset To The Original Position When Enabled//
	void OnEnable () {
		// Only x is restored, and y keeps whatever value it has when the object is re-enabled.
		transform.position = new Vector2(originalPos, transform.position.y);
	}
}
