/*
 * Reacts to tagged triggers the object enters by calling the matching stage, cloud or gem-spawning
 * change, mostly on the globalValues instance found by the global tag.
 */
using UnityEngine;


public class levelScript : MonoBehaviour {
	
	public globalValues GlobalValues;
	public patternSpawner PatternSpawner;


    void Awake()
    {
        GameObject findG = GameObject.FindWithTag("global");
        if (findG != null) { GlobalValues = findG.GetComponent<globalValues>(); }

    }
    // Use this for initialization
    void Start () {
		if (PatternSpawner == null) {

			GameObject findPat = GameObject.FindWithTag ("patternSpawner");
			if (findPat != null)
				PatternSpawner = findPat.GetComponent <patternSpawner> ();
		}

	}



	
	/// <summary>
	/// Each tag is checked on its own; stopGem and startGem only toggle spawnEnabled, so spawning
	/// resumes at the next startGem trigger.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{

        if (col.tag == "toDay") { GlobalValues.toDay(); }
 		if (col.tag == "toEve") { GlobalValues.toEve();    }
        if (col.tag == "toNig") { GlobalValues.toNig(); }
        if (col.tag == "toMor") { GlobalValues.toMor(); }
        if (col.tag == "stageKill") { GlobalValues.destroyLastStage(); }

        //stop and start gems
        if (col.tag == "cloudSpawn") {
            GlobalValues.spawnClouds();
        }

        if (col.tag == "stopGem")
        {
            PatternSpawner.spawnEnabled = false;
        }

        if (col.tag == "startGem")
        {
            PatternSpawner.spawnEnabled = true;
        }
    }

	/// <summary>
	/// Thin forwards that let other objects reset or start stages through this script.
	/// </summary>
	public void destroyAll()
	{
		GlobalValues.destroyAllStages();
	}

	public void startGame()
	{
		GlobalValues.startStages ();
	}
}
