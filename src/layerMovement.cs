/*
 * Scrolls a background layer along its own right axis at a speed chosen once in Start from
 * globalValues, based on whichever type flag is set, and scaled each frame by the global speed
 * modifier.
 */
using UnityEngine;

public class layerMovement : MonoBehaviour {
	
	private float speed;
	public globalValues GlobalValues;
	private Vector2 targetPos;

	public bool bg;
	public bool sun;
	public bool mountains;
	public bool hills;
	public bool castles;
	public bool misc;
	public bool rocks;

	void Awake()
	{
		GameObject findG = GameObject.FindWithTag ("global");
		if (findG != null) {GlobalValues = findG.GetComponent <globalValues> ();}
	}

	/// <summary>
	/// Flags are checked in order, so a later true flag wins, and with none set the speed stays 0.
	/// The speed is read only once here.
	/// </summary>
	void Start () {
		//the type of prefab will dictate the speed it starts moving at
		if (bg) 		{speed = GlobalValues.bgSpeed;}
		if (sun) 		{speed = GlobalValues.sunSpeed;}
		if (mountains) 	{speed = GlobalValues.mountainSpeed;} 
		if (hills) 		{speed = GlobalValues.hillSpeed;}
		if (castles)    {speed = GlobalValues.castleSpeed;}
		if (misc)		{speed = GlobalValues.miscSpeed;}
		if (rocks)		{speed = GlobalValues.miscSpeed;}
	
	}
	
	// Update is called once per frame
	void Update () {
		// With globalSpeedModifier at 0 during a pause or reset, the layer stops moving.
		transform.position += transform.right * speed * GlobalValues.globalSpeedModifier * Time .deltaTime;

	}
}
