/*
 * Each frame, writes values from globalValues and the crystal balance into the Text component on
 * this object, with the public flags choosing which strings to write. Every Text field refers to
 * that one component, so when several flags are set, the last assignment in Update wins.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;

public class uiTexts : MonoBehaviour {

	public globalValues GlobalValues; 
	private Text scoreText; //Text Component
	private Text highScoreText;
	private Text currencyText;
	private Text dayText;
	private Text multiText;

	public bool showScore;
	public bool showHighScore;
	public bool showCurrency;
	public bool showDaysTravelled;
	public bool youCollected;
	public bool youTravelled;
	public bool multi;
	public bool otMulti;

	private int days;
	
	void Start () {
		GameObject globalObj = GameObject.FindWithTag("global"); //Search the scene for the global value object
		if (globalObj != null){
			GlobalValues = globalObj.GetComponent<globalValues>();
		}
		//Set Up Our Text Component//
		scoreText = GetComponent<Text>(); 
		highScoreText = GetComponent<Text>();
		currencyText = GetComponent<Text>();
		dayText = GetComponent<Text>();
		multiText = GetComponent<Text>();
	}
	
	void Awake () {
		GameObject globalObj = GameObject.FindWithTag("global"); //Search the scene for the global value object
		if (globalObj != null){
			GlobalValues = globalObj.GetComponent<globalValues>();
		}
	}

	void Update () {
		// daysTravelled 0 is shown as day 1.
		days = GlobalValues.daysTravelled + 1;
		
		if(showScore){
			scoreText.text = GlobalValues.score.ToString();
		}
		
		if(showHighScore){
			highScoreText.text = "Best: " + GlobalValues.highScore;
		}

		if(showCurrency){
			currencyText.text = "" + DBManager.GetFunds("Crystals");
		}

		if(showDaysTravelled){
			dayText.text = "Day " + days;
		}
		
		if(youCollected){
			scoreText.text = "You collected " + GlobalValues.score + " Crystals";
		}
		
		if(youTravelled){
			scoreText.text = "You made it to day " + days;
		}

		if(multi){
			// Shows the product of both multipliers, so 2 and 3 give x6; the text is blank only
			// when both are 1.
			if(GlobalValues.dayMultiplier == 1 && GlobalValues.otMultiplier == 1){
				multiText.text = "";
			}else{
				multiText.text = "x" + GlobalValues.dayMultiplier * GlobalValues.otMultiplier;
			}
		}

		if(otMulti){
			// Runs after the multi block and overrides it; an otMultiplier of 0 matches neither
			// check and leaves the previous text.
			if(GlobalValues.otMultiplier == 1){
				multiText.text = "";
			}
			if(GlobalValues.otMultiplier >= 2){
				multiText.text = "x" + GlobalValues.otMultiplier;
			}
		}
	}
}
