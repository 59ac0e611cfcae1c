/*
 * Spawns pickups from a moving emitter, drawing from three pools of inactive objects that Start
 * fills. startSpawn leads to spawnPattern, which picks one of eleven pattern coroutines at random
 * and wraps it in a Task stored in spawn. Each pattern places or drifts the emitter and calls
 * spawnGem at timed intervals, while Update moves the emitter along transform.up by moveSpeed.
 * Each pattern then recentres and calls spawnPattern again, so patterns chain until stopSpawn.
 * spawnGem uses difficultyLevel, which changeDifficulty sets from the global day count, plus the
 * counters gemCount and nextBlack to choose a gem, a feather or a black feather. The activate
 * methods then take the first inactive object from the matching pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class patternSpawner : MonoBehaviour {
	/// <summary>
	/// Scratch holder for random rolls shared by spawnPattern (0 to 11) and spawnGem (0 to 99); its
	/// value carries no meaning between calls.
	/// </summary>
	private int i;
	/// <summary>
	/// Units per second along transform.up, applied in Update; patterns set it, and returnToCenter
	/// and pause zero it.
	/// </summary>
	private float moveSpeed;
	public Vector2 spawnerStartPos;

	public GameObject st;
	public GameObject smt;
	public GameObject sc;
	public GameObject smb;
	public GameObject sb;
	public GameObject gem;
	public GameObject largeGem;
	private int activeGem;
	public GameObject feather;
	public GameObject blackFeather;
	/// <summary>
	/// Gems actually activated since the last feather request; reset to 0 in Start and whenever
	/// spawnGem asks for a white or black feather.
	/// </summary>
	public int gemCount;
	/// <summary>
	/// Set to 4 at every difficulty; gemCount must reach it before spawnGem starts rolling for a
	/// white feather.
	/// </summary>
	private int gemsBeforeFeather;
	public bool spawnEnabled;

	// Object Pooling //
	private List<GameObject> gemsL;
	private List<GameObject> bonusGems;
	private List<GameObject> feathers;
	private List<GameObject> blackFeathers;
	private int pooledGems = 12; //The maximum amount of gems that can appear on screen //
	private int pooledFeathers = 5; //The maximum amount of feathers that can appear on screen //
	private int pooledBlackFeathers = 10; //The maximum amount of black feathers that can appear on screen //

	// Difficulty //
	private int maxValue;
	private int trueValue;
	private int blackValue;
	private int difficultyLevel;
	public globalValues GlobalValues;

	private int blackFeatherCount;
	private int nextFeatherWhite;
	public List<GameObject> activeObjs = new List<GameObject>();

	private int bonusMax;
	public int pos;

	public GameObject randomSpawner;

	/// <summary>
	/// Gem requests since the last black feather; spawnGem increments it for each gem it requests
	/// and needs it to reach a per-level minimum before a black feather can appear.
	/// </summary>
	private int nextBlack;

	// Pause/Resume //
	private float curSpeed;
	/// <summary>
	/// Each spawnPattern call replaces this, so stopSpawn, pause and Resume act on the most
	/// recently started pattern.
	/// </summary>
	private Task spawn;

	/// <summary>
	/// Runs before Start, so GlobalValues is found before changeDifficulty reads daysTravelled from
	/// it.
	/// </summary>
	void Awake () {
		GameObject globalObj = GameObject.FindWithTag("global");
		if (globalObj != null){
			GlobalValues = globalObj.GetComponent<globalValues>();
		}		
	}
	
	void Start () {
		//Particle Init//
		gemsL = new List<GameObject>();
		// All pooled objects are created up front and deactivated, so spawning later only
		// repositions and reactivates existing instances.
		for(int i = 0; i < pooledGems; i++){
			GameObject gemObj = (GameObject)Instantiate(Resources.Load("Prefabs/newGem"));
			gemObj.SetActive(false);
			gemsL.Add(gemObj); 
		}
		
		feathers = new List<GameObject>(); //Create a new list
		for(int i = 0; i < pooledFeathers; i++){
			GameObject featherObj = (GameObject)Instantiate(Resources.Load("Prefabs/feather")); //Instantiate our feather object
			featherObj.SetActive(false); //Set the object to false immediately
			feathers.Add(featherObj); //Add the object to our List
		}

		blackFeathers = new List<GameObject>(); //Create a new list
		for(int i = 0; i < pooledBlackFeathers; i++){
			GameObject blackFeatherObj = (GameObject)Instantiate(Resources.Load("Prefabs/blackFeather")); //Instantiate our black feather object
			blackFeatherObj.SetActive(false); //Set the object to false immediately
			blackFeathers.Add(blackFeatherObj); //Add the object to our List
		
		}

		// Fixes difficultyLevel and gemsBeforeFeather for spawnGem from the day count in
		// GlobalValues.
		changeDifficulty();

	//Initial Pattern Spawner Position//
		returnToCenter();
		gemCount=0;
	}
	//Return To Center//
	public void returnToCenter(){
		// Zeroing moveSpeed stops the Update drift; the Vector2 assignment copies sc's x and y and
		// sets z to 0.
		moveSpeed = 0.0f;
		transform.position = new Vector2(sc.transform.position.x, sc.transform.position.y);
		pos = 1;
	}

	/// <summary>
	/// daysTravelled 0 gives level 0 with bonusMax 10, 1 gives level 1 with 8, and 2 gives level 2
	/// with 6; 3 or any other value, negatives included, gives level 3 with 4. maxValue 3 and
	/// gemsBeforeFeather 4 are the same in every case.
	/// </summary>
	public void changeDifficulty(){

		switch(GlobalValues.daysTravelled){
			case 0:
				difficultyLevel = 0;
				maxValue = 3;
				bonusMax = 10;
				gemsBeforeFeather = 4;
				break;
			case 1:
				difficultyLevel = 1;
				maxValue = 3;
				bonusMax = 8;
				gemsBeforeFeather = 4;
				break;
			case 2:
				maxValue = 3;
				difficultyLevel = 2;
				gemsBeforeFeather = 4;
				bonusMax = 6;
				break;
			case 3:
				maxValue = 3;
				difficultyLevel = 3;
				gemsBeforeFeather = 4;
				bonusMax = 4;
				break;
			default:
				maxValue = 3;
				difficultyLevel = 3;
				gemsBeforeFeather = 4;
				bonusMax = 4;
				break;
		}
	}

	void Update(){
		//Move Pattern Spawner//
		trueValue = maxValue - 1;
		activeGem = GlobalValues.currentDay;
		// Scaling by deltaTime makes the drift per second; at moveSpeed 2.5 and a speed modifier
		// of 1, the 0.3 s gap between gems puts them 0.75 units apart.
		transform.position += (transform.up * moveSpeed) * Time.deltaTime;
	}

	/// <summary>
	/// Returns every pooled object to the free state the activate methods look for; counters,
	/// emitter position and any running pattern are left unchanged.
	/// </summary>
	public void destroyAll(){
		foreach(GameObject gemObj in gemsL){
			gemObj.SetActive(false);
		}
		foreach(GameObject featherObj in feathers){
			featherObj.SetActive(false);
		}
		foreach(GameObject blackFeatherObj in blackFeathers){
			blackFeatherObj.SetActive(false);
		}
	}

	public void startSpawn(){
		// Calling through Invoke lets stopSpawn's CancelInvoke withdraw the call if it has not run
		// yet.
		Invoke("spawnPattern", 0);
	}

	public void stopSpawn(){
		CancelInvoke("spawnPattern");
		StopAllCoroutines();
		// the pattern runs as a Task, which StopAllCoroutines doesn't reach
		if (spawn != null) spawn.Stop();
	}

	//Select A Random Pattern//
	public void spawnPattern(){

		// Random.Range with int arguments excludes the upper bound, so i is 0 to 11; 11 falls to
		// default, giving fiveStraight two chances in twelve and each other pattern one.
		i = Random.Range(0,12);
		//Generate Random Number From 0-11 and Load The Corresponding Switch Case//
		switch (i){
			case 0:
			//Run The Pattern//
				spawn = new Task(fiveStraight(), true);
				break;
			
			case 1:
			//Run The Pattern//
				spawn = new Task(fiveDown(), true);
				break;
			
			case 2:
			//Run The Pattern//
				spawn = new Task(fiveUp(), true);
				break;
			
			case 3:
			//Run The Pattern//
				spawn = new Task(upWave(), true);
				break;
			
			case 4:
			//Run The Pattern//
				spawn = new Task(downWave(), true);
				break;
			
			case 5:
			//Run The Pattern//
				spawn = new Task(topDownSlow(), true);
				break;
			
			case 6:
			//Run The Pattern//
				spawn = new Task(bottomUpSlow(), true);
				break;
			
			case 7:
			//Run The Pattern//
				spawn = new Task(fiveStraightUp(), true);
				break;
			
			case 8:
			//Run The Pattern//
				spawn = new Task(fiveStraightDown(), true);
				break;
			
			case 9:
			//Run The Pattern//
				spawn = new Task(threeShotUp(), true);
				break;
			
			case 10:
			//Run The Pattern//
				spawn = new Task(threeShotDown(), true);
				break;
			
			default:
			//Run The Pattern//
				spawn = new Task(fiveStraight(), true);
				break;
		}
	}
	
	public void pause(){
		spawn.Pause();
		// curSpeed must be saved before moveSpeed is zeroed so Resume can restore the drift the
		// pattern had.
		curSpeed = moveSpeed;
		moveSpeed = 0;
	}
	
	public void Resume(){
		moveSpeed = curSpeed;
		spawn.Unpause();
	}

	//Activate Gem//
	private void activateGem(){
		// Takes the first inactive pooled gem. If all 12 are active, nothing spawns and neither
		// counter changes, so gemCount counts only gems that appeared.
		for(int j=0; j < gemsL.Count; j++){
			if(gemsL[j].activeInHierarchy == false){ //If the gem is NOT active //
				gemsL[j].transform.position=transform.position; //Set the gem to spawn in at the pattern's position //
				gemsL[j].transform.rotation=transform.rotation; //Set the gem to rotate alongside the pattern //
				gemsL[j].SetActive(true);
				gemCount++;
				blackFeatherCount++;
				break; //Break out of the loop (do not continue to cycle through //
			}
		}
	}

	/// <summary>
	/// Same first-free search over the feather pool; it changes no counters, because spawnGem
	/// resets gemCount itself when it requests a feather.
	/// </summary>
	private void activateFeather(){
		for(int j=0; j < feathers.Count; j++){
			if(feathers[j].activeInHierarchy == false){ //If the feather is NOT active //
				feathers[j].transform.position=transform.position; //Set the feather to spawn in at the pattern's position //
				feathers[j].transform.rotation=transform.rotation; //Set the feather to rotate alongside the pattern //
				feathers[j].SetActive(true);
				break; //Break out of the loop (do not continue to cycle through //
			}
		}
	}

	/// <summary>
	/// Same first-free search over the black feather pool; spawnGem resets gemCount and nextBlack
	/// when it requests one, whether or not a free object is found.
	/// </summary>
	private void activateBlackFeather(){
		for(int j=0; j < blackFeathers.Count; j++){
			if(blackFeathers[j].activeInHierarchy == false){ //If the feather is NOT active //
				blackFeathers[j].transform.position=transform.position; //Set the feather to spawn in at the pattern's position //
				blackFeathers[j].transform.rotation=transform.rotation; //Set the feather to rotate alongside the pattern //
				blackFeathers[j].SetActive(true);
				break; //Break out of the loop (do not continue to cycle through //
			}
		}
	}

	private void activateBonusGem(){
	}

	//Spawn A Single Gem (Or Feather) //
	private void spawnGem(){
		// With spawnEnabled false, nothing spawns and no counter changes, but the calling pattern
		// keeps its timing and movement. Otherwise each case has a gem phase while gemCount is
		// below gemsBeforeFeather and a feather phase once it is reached.
		if(spawnEnabled == true){
			switch (difficultyLevel){
				case 0:
				// Level 0 has no black feathers. After four gems, each spawn is a white feather
				// when the 0 to 99 roll is 65 or less, a 66 in 100 chance, and the feather resets
				// gemCount to restart the cycle.
				if(gemCount < gemsBeforeFeather){
					Invoke("activateGem", 0.0f);
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 65){
						Invoke("activateFeather", 0.0f);
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
					}
				}
				break;

			case 1:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					// A black feather needs a roll of 15 or less (16 in 100) and at least 12 gem
					// requests since the last one. For example, with nextBlack 12 and a roll of
					// 10, one spawns and gemCount and nextBlack reset to 0.
					if(j <= 15 && nextBlack >= 12){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					// White feather phase as at level 0; nextBlack also counts gems chosen here,
					// so gems in either phase bring the next black feather closer.
					if(i <= 65){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;

			case 2:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					// Differs from level 1 only in needing 10 gem requests since the last black
					// feather instead of 12.
					if(j <= 15 && nextBlack >= 10){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 65){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;

			case 3:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					// Level 3 raises the black feather chance to 26 in 100, with a minimum of 9
					// gem requests.
					if(j <= 25 && nextBlack >= 9){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					// At level 3 the white feather chance falls to 51 in 100 (rolls 0 to 50).
					if(i <= 50){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;

			case 4:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					// The later cases keep raising the black feather chance and lowering its
					// minimum: 36 in 100 after 8 here, 46 after 6 in case 5, and 46 after 5 from
					// case 6 on. The white feather chance is 36 in 100 in each.
					if(j <= 35 && nextBlack >= 8){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 35){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;

			case 5:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					if(j <= 45 && nextBlack >= 6){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 35){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;

			case 6:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					if(j <= 45 && nextBlack >= 5){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 35){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;

			case 7:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					if(j <= 45 && nextBlack >= 5){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
				}
				
				if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 35){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
				}
				break;
			default:
				if(gemCount < gemsBeforeFeather){
					int j = Random.Range(0, 100);

					if(j <= 45 && nextBlack >= 5){
						Invoke("activateBlackFeather", 0.0f);
						gemCount = 0;
						nextFeatherWhite = 0;
						nextBlack = 0;
					}

					else{
						Invoke ("activateGem", 0.0f);
						nextBlack++;
					}
					
				}
				
				else if(gemCount >= gemsBeforeFeather){
					i = Random.Range(0,100);
					if(i <= 35){
						Invoke("activateFeather", 0.0f);
						nextFeatherWhite = 1;
						gemCount = 0;
					}

					else{
						Invoke("activateGem", 0.0f);
						nextBlack++;
					}
					
					
				}
				break;
			}
		}
	}
	//PATTERNS START BELOW //
	//The '5' in 5 straight indicates the amount of gems in the pattern//
	IEnumerator fiveStraight(){
		int j = 0;
		
		// Five gems spawn at the emitter's current position 0.3 s apart. Every wait divides by
		// globalSpeedModifier, so a modifier of 1.5 shortens 0.3 s to 0.2 s.
		while(j<5){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		
		// Every pattern ends the same way: recentre, wait 0.5 s scaled by the modifier, then start
		// the next random pattern.
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator fiveDown(){
		// Negative speed drifts the emitter opposite to transform.up while the five gems spawn,
		// laying them on a slanted line.
		moveSpeed=-2.5f;
		int j = 0;
		
		while(j<5){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		moveSpeed=0.0f;
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator fiveUp(){
		// Mirror of fiveDown, drifting along transform.up.
		moveSpeed=2.5f;
		int j = 0;
		
		while(j<5){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		moveSpeed=0.0f;
		returnToCenter();
		
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator upWave (){
		// The waits after gems 0 to 4 rise and the waits after gems 5 to 10 fall. At a modifier of
		// 1, the sixth gem peaks 3.75 units up and the eleventh sits 0.75 units above the first.
		int j = 0;
		//Spawn 11 Gems //
		while(j<11){
			//For The First 5 Gems, Tilt The Track Upward //
			if(j<=4){
				moveSpeed=2.5f;
			}
			//If More Than 4 Gems Have Spawned, Tilt The Track Downward //
			if(j>=5){
				moveSpeed=-2.5f;
			}
			//Spawn The Gem //
			spawnGem();
			j++;
			//Wait For A Moment //
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		
		moveSpeed=0.0f;
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
		IEnumerator downWave (){
		// Inverse of upWave: the sixth gem lies 3.75 units opposite transform.up at a modifier of
		// 1.
		int j = 0;
		while(j<11){
			if(j<=4){
				moveSpeed=-2.5f;
			}
			if(j>=5){
				moveSpeed=2.5f;
			}
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		
		moveSpeed=0.0f;
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator topDownSlow(){
		// Starts from st's position and drifts at -2.0 over ten gems 0.3 s apart. At a modifier of
		// 1 the gems are 0.6 units apart, with 5.4 units from first to last.
		transform.position = st.transform.position;
		moveSpeed=-2.0f;
		int j = 0;
		
		while(j<10){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		
		moveSpeed=0.0f;
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator bottomUpSlow(){
		// Same as topDownSlow, but starts from sb's position and drifts along transform.up.
		transform.position = sb.transform.position;
		moveSpeed=2.0f;
		int j = 0;
		
		while(j<10){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		
		moveSpeed=0.0f;
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();	
	}
	
	IEnumerator fiveStraightUp(){
		// Five gems at st's position; moveSpeed is not set here and is normally 0 after the
		// previous returnToCenter.
		transform.position = st.transform.position;
		int j = 0;
		
		while(j<5){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator fiveStraightDown(){
		// Same as fiveStraightUp, at sb's position.
		transform.position = sb.transform.position;
		int j = 0;
		
		while(j<5){
			spawnGem();
			j++;
			yield return new WaitForSeconds(0.3f / GlobalValues.globalSpeedModifier);
		}
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
	IEnumerator threeShotUp(){
		// Three bursts of three gems at sb, then sc, then st, 0.15 s apart within a burst; the
		// extra 0.15 s wait between loops makes the gap between bursts 0.3 s. j carries across the
		// loops, so the bounds 3, 6 and 9 each add exactly three gems.
		transform.position = sb.transform.position;
		int j = 0;
		
		while(j<3){
			spawnGem();
			yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
			j++;
		}
		yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
		
		while(j<6){
			transform.position = sc.transform.position;
			spawnGem();
			yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
			j++;
		}
		yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
		
		while(j<9){
			transform.position = st.transform.position;
			spawnGem();
			yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
			j++;
		}
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
	
		IEnumerator threeShotDown(){
		// Same bursts as threeShotUp, in the order st, sc, sb.
		transform.position = st.transform.position;
		int j = 0;
		
		while(j<3){
			spawnGem();
			yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
			j++;
		}
		yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
		
		while(j<6){
			transform.position = sc.transform.position;
			spawnGem();
			yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
			j++;
		}
		yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
		
		while(j<9){
			transform.position = sb.transform.position;
			spawnGem();
			yield return new WaitForSeconds(0.15f / GlobalValues.globalSpeedModifier);
			j++;
		}
		returnToCenter();
		yield return new WaitForSeconds(0.5f / GlobalValues.globalSpeedModifier);
		spawnPattern();
	}
}
