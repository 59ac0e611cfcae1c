/*
 * Runs once at startup and survives scene loads. Awake sets the tk2d platform from the current
 * resolution's width, frees unused assets and loads the gameloop scene. Widths of 720 and above
 * choose 2x and lower widths choose 1x, so 1280 gives 2x.
 */
using UnityEngine;

public class spriteManager : MonoBehaviour {

	void Awake (){
		DontDestroyOnLoad(this.gameObject); //Prevent the GameObject carrying this script from being destroyed when other levels are loaded
		int screenresX = Screen.currentResolution.width;
		
		////1080p//
		if(screenresX >=1920){
			startHalfRes();
		}
		
		////720p//
		if(screenresX >=720 && screenresX < 1920){
			startHalfRes();
		}

		////Qhd//
		if(screenresX >=0 && screenresX < 720){
			startQuarterRes();
		}
	}
	
	void Start () {
	}
	
	void startFullRes(){
		tk2dSystem.CurrentPlatform = "4x";
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("gameloop");
	}
	
	void startHalfRes(){
		tk2dSystem.CurrentPlatform = "2x";
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("gameloop");
	}
	
	void startQuarterRes(){
		tk2dSystem.CurrentPlatform = "1x";
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("gameloop");
	}

	void beginLoad(){
		
	}
	
	void Update () 
	{
	}
}
