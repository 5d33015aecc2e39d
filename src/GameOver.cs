/*
 * Shows the result screen after a level ends. Start reads the outcome string, level number, time
 * and earning that the level scene stored in PlayerPrefs, then activates the matching panel and
 * sound. On a completion it also unlocks the next level, and for every outcome it adds the earning
 * to a saved running total. Update raycasts the mouse each frame and passes a released click to
 * buttonFunctions. That method either reloads a level through a delayed coroutine, returns to the
 * main menu, or slides the rating dialog away; the loading object doubles as a guard against a
 * second restart or next load.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

	public GameObject crash;
	public GameObject timeUp;
	public GameObject levelComplete;
	public GameObject buttons;
	public GameObject restartButton;
	public GameObject mainMenuButton;
	public GameObject nextButton;
	public GameObject loading;
	public GameObject earningTxt;
	public GameObject totalEarningTxt;
	public GameObject timeTxt;
	public GameObject levelTxt;
	public GameObject dialog;
	public GameObject dialogYesButton;
	public GameObject dialogfbButton;
	public GameObject dialogNoButton;
	public AudioClip levelCompleteClip;
	public AudioClip gameOverClip;
	/// <summary>
	/// Both are created at runtime in Start: the first plays the game-over clip for time-up and
	/// crash, the second plays the completion clip.
	/// </summary>
	AudioSource mAudioSource1;
	AudioSource mAudioSource2;
	
	[HideInInspector]public int totalEarning;

	RaycastHit hit;
	Ray myRay;
	void Awake(){
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}
	void Start () {

		if(PlayerPrefs.GetString("GameOver")=="TimeUp"){
			GoogleAnalytics.instance.LogScreen("TimeUp"+PlayerPrefs.GetInt("Level"));
			mAudioSource1 =  gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play ();
			timeUp.SetActive(true);
		}
		
		if(PlayerPrefs.GetString("GameOver")=="Crash"){
			GoogleAnalytics.instance.LogScreen("Crash"+PlayerPrefs.GetInt("Level"));
			mAudioSource1 =  gameObject.AddComponent<AudioSource>();
			mAudioSource1.clip = gameOverClip;
			mAudioSource1.Play ();
			crash.SetActive(true);
		}
		
		if(PlayerPrefs.GetString("GameOver")=="LevelComplete"){
			Debug.Log ("unlock yessssss");
			Debug.Log ("Unlocked level = " + PlayerPrefs.GetInt("UnlockedLevel") + ", " + PlayerPrefs.GetInt("Level"));

			// Unlocking advances only when the finished level is the highest unlocked one, so
			// replays change nothing; e.g. UnlockedLevel 4 and Level 4 gives 5, while Level 2
			// leaves it at 4.
			if(PlayerPrefs.GetInt("UnlockedLevel")==PlayerPrefs.GetInt("Level"))
				{

					PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel")+1);
				}
			GoogleAnalytics.instance.LogScreen("LevelComplete"+PlayerPrefs.GetInt("Level"));
			mAudioSource2 =  gameObject.AddComponent<AudioSource>();
			mAudioSource2.clip=levelCompleteClip;
			mAudioSource2.Play();
			// RateUs stays 0 until the yes or social button sets it to 1, so the dialog slides in
			// after every completion until then.
			if(PlayerPrefs.GetInt("RateUs")==0){
				iTween.MoveTo(dialog, iTween.Hash("y", 0f , "easeType", iTween.EaseType.easeOutBack , "loopType", iTween.LoopType.none , "time" , 1f));
			}
			// Level 25 is the last level and gets no next button; a level number above 25
			// activates neither branch.
			if(PlayerPrefs.GetInt("Level")<25){
				nextButton.SetActive(true);
				levelComplete.SetActive(true);
			}
			
			if(PlayerPrefs.GetInt("Level")==25){
				levelComplete.SetActive(true);
				nextButton.SetActive(false);
			}
		}
		
		// This runs for every outcome, but time-up and crash store an Earning of 0, so only
		// completions raise the total; e.g. 500 + 150 = 650.
		totalEarning = PlayerPrefs.GetInt("TotalEarning") + PlayerPrefs.GetInt("Earning");
		PlayerPrefs.SetInt("TotalEarning",totalEarning);
		levelTxt.transform.GetComponent<TextMesh>().text = "" + PlayerPrefs.GetInt("Level");
		timeTxt.transform.GetComponent<TextMesh>().text = " "+ PlayerPrefs.GetInt("Time") + " Sec";
		earningTxt.transform.GetComponent<TextMesh>().text = " $ " + PlayerPrefs.GetInt("Earning");

	}
	
	void Update () {
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKey (KeyCode.Home) || Input.GetKey (KeyCode.Escape) || Input.GetKey (KeyCode.F2)) {
				PlayerPrefs.SetInt ("unityad", 0);
				return;
			}
		}

		myRay = Camera.main.ScreenPointToRay(Input.mousePosition); 
		if(Physics.Raycast(myRay,out hit)){
			
			if(Input.GetMouseButtonUp(0)){
				buttonFunctions(hit);
			}
			
		}
		
		
	}
	void buttonFunctions(RaycastHit mhit){
		// The check on loading.activeSelf stops repeated clicks during the two-second wait from
		// starting a second coroutine.
		if(mhit.collider.gameObject == restartButton.gameObject && !loading.activeSelf){
			loading.SetActive(true);
			StartCoroutine(wait());
		}
		if(mhit.collider.gameObject == mainMenuButton.gameObject){
			loading.SetActive(true);
			Application.LoadLevel("Main Menu");
		}
		if(mhit.collider.gameObject == nextButton.gameObject){
			if(PlayerPrefs.GetInt("Level")<25 && !loading.activeSelf){
				loading.SetActive(true);
				StartCoroutine(wait1());
			}
		}
		// Both link buttons set RateUs to 1 so the dialog never returns; the no button only hides
		// it for this visit.
		if(mhit.collider.gameObject == dialogYesButton.gameObject){
			Application.OpenURL("market://details?id=com.example.app");
			PlayerPrefs.SetInt("RateUs",1);
			iTween.MoveTo(dialog, iTween.Hash("y", -5f , "easeType", iTween.EaseType.easeInBack , "loopType", iTween.LoopType.none , "time" , 1f));
		}
		if(mhit.collider.gameObject == dialogfbButton.gameObject){
			Application.OpenURL("https://www.facebook.com/examplepage");
			PlayerPrefs.SetInt("RateUs",1);
			iTween.MoveTo(dialog, iTween.Hash("y", -5f , "easeType", iTween.EaseType.easeInBack , "loopType", iTween.LoopType.none , "time" , 1f));
		}
		
		if(mhit.collider.gameObject == dialogNoButton.gameObject){
			iTween.MoveTo(dialog, iTween.Hash("y", -5f , "easeType", iTween.EaseType.easeInBack , "loopType", iTween.LoopType.none , "time" , 1f));
		}
		
		
	}
	
	/// <summary>
	/// Waits two seconds with the loading object showing, then shows the interstitial ad requested
	/// in Awake and reloads the scene named "Level" plus the current number.
	/// </summary>
	IEnumerator wait(){
		yield return new WaitForSeconds(2);
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel("Level"+PlayerPrefs.GetInt("Level"));
		AdsHandler.Instance.LoadAd ();
		StopCoroutine(wait());
	}
	IEnumerator wait1(){
		yield return new WaitForSeconds(2);
		// The level is incremented before the load, so the saved level and the scene name both
		// move on; e.g. Level 7 loads "Level8".
		PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel("Level"+PlayerPrefs.GetInt("Level"));
		AdsHandler.Instance.LoadAd ();
		StopCoroutine(wait1());
	}
}
