/*
 * Runs the in-level HUD for a driving level. Start applies the saved control and sound settings,
 * sets the time and life budget for the level, makes Vehicle1 the driven vehicle, plays the intro
 * strip slides and selects the outside camera. Each frame, Update calls gameCalculation, which
 * counts the timer down, derives the time-bar fraction and earning tier, and ends the level by
 * writing Earning, Time and a GameOver outcome string to PlayerPrefs before loading the Game Over
 * scene. The public methods change lives, the driven vehicle, pause state and camera view, sharing
 * the Vehicle, driveScript and cameraPosition fields.
 */
using UnityEngine;

public class HudCameraScript : MonoBehaviour {

	public GameObject toucrace;
	private TouchRace raceobject;

	public  GameObject Vehicle1;
	public GameObject Vehicle2;
	public GameObject Vehicle1arrow;
	public GameObject Vehicle2arrow;
	public Camera HudCamera;

	public GameObject pauseButton;
	public GameObject cameraButton;

	/// <summary>
	/// checkVehicles and set_Vehicles_Inactive index entries 0 and 1, so the array needs at least
	/// two vehicles.
	/// </summary>
	public GameObject[] Vehicels;

	public GameObject levelStrip;
	public GameObject planefligthstrip;
	public GameObject objectiveDialog;

	public GameObject outsideView;
	public GameObject pauseMenu;
	public GameObject hudObj;

	public GameObject Vehicle;
	public GameObject OutSideCamera;
	public GameObject[] InSideCameras;
	public GameObject car1camera;
	public GameObject car2camera;
	public GameObject steering;
	public GameObject ending;

	[HideInInspector]
	public GameObject CameraTarget;
	
	[HideInInspector]
	public bool isPause;
	
	[HideInInspector]
	public bool gameOver;
	
	/// <summary>
	/// This is the case key read by switchCameraFunction, which also advances or resets it after
	/// each view change.
	/// </summary>
	[HideInInspector]
	public int cameraPosition;

	[HideInInspector]
	public bool startPosition;
	
	[HideInInspector]
	public bool endPosition;

	/// <summary>
	/// Holds the remaining seconds: setLevelValues sets it and gameCalculation subtracts each
	/// frame's delta while not paused.
	/// </summary>
	[HideInInspector]
	public float mytime;

	/// <summary>
	/// This is the fraction of the level time left, starting at 1.0; reaching 0 or below triggers
	/// time-up.
	/// </summary>
	[HideInInspector]
	public float timeBarValue;
	
	[HideInInspector]
	public float totalTime;
	
	[HideInInspector]
	public int lifes;
	
	[HideInInspector]
	public int earning;
	
	[HideInInspector]
	public float direction;

	[HideInInspector]
	public DriveScript driveScript;

	[HideInInspector]
	public SmoothFollowCSharp smoothFollowScript;

	public AudioClip busStartClip;
	public AudioClip busSoundClip;
	public AudioClip crashSoundClip;
	public AudioClip ParkingClip;
	
	AudioSource mAudioSource;
	AudioSource mAudioSource1;
	AudioSource mAudioSource2;


	RaycastHit hit;
	Ray myRay;
	Ray ray;

	public Touch touch;
	
	/// <summary>
	/// This flag limits a crash to one life until setConsumeLifeFlag re-arms it.
	/// </summary>
	bool consumeLifeFlag;
	
	public GameObject sandinTruck;
	public UnityEngine.UI.Text timeRemaning;
	public  UnityEngine.UI.Text lifesRemaining;

	public GameObject Steering;

	public GameObject Loading;

	/// <summary>
	/// Because it is static, the value survives scene reloads; PauseButton flips it between 0 and 1
	/// on each call.
	/// </summary>
	static int pauseButtonClick=0;

	void Awake(){

		AdmobAd.Instance ().LoadInterstitialAd (true);
		Debug.Log("Vehicle = "+PlayerPrefs.GetInt("Vehicle"));

	}

	void Start () {
	

		// Controls 1 hides Steering and 0 shows it; any other value leaves it as set in the scene.
		// Sound works the same way, with 0 meaning full volume and 1 muted.
		if(PlayerPrefs.GetInt("Controls")==1){
			Steering.SetActive(false);
		}

		if(PlayerPrefs.GetInt("Controls")==0){
			Steering.SetActive(true);
		}

		if(PlayerPrefs.GetInt("Sound")==0){
			AudioListener.volume=1;
		}

		if(PlayerPrefs.GetInt("Sound")==1){
			AudioListener.volume=0;
		}
		GoogleAnalytics.instance.LogScreen (Application.loadedLevelName);

		CheckPreferences();
		
		// Steering and steering are separate fields: on levels 2, 5, 12 and 22 the first is
		// hidden, otherwise the second is shown.
		if(PlayerPrefs.GetInt("Controls")==0){

			int level = PlayerPrefs.GetInt("Level");
			if(level==2 || level==5 || level==12 || level==22){
				Steering.SetActive(false);
			}else{
				steering.SetActive(true);
			}
		}
		
		if(PlayerPrefs.GetInt("Controls")==1){
			steering.SetActive(false);
		}

		if(PlayerPrefs.GetInt("Level")==4){
			Debug.Log("ADcolony run");
				PlayerPrefs.SetInt("LevelLoadAdColony",1);
		
		}

		raceobject = toucrace.GetComponent<TouchRace>();
		raceobject.checkVehicles(1);
		
		// Both vehicles start active with Vehicle1 driven; saving Vehicle as 1 makes
		// switchCameraFunction look up the first vehicle's camera target tag.
		Vehicle1.SetActive(true);
		Vehicle2.SetActive(true);

			Vehicle=Vehicle1;
		PlayerPrefs.SetInt ("Vehicle", 1);

		// setLevelValues must run before totalTime is copied, because totalTime is the denominator
		// of timeBarValue; e.g. 100 seconds for level 5.
		setLevelValues();
		totalTime = mytime;
		timeBarValue=1.0f;
		
		consumeLifeFlag=true;
		
		// driveScript and smoothFollowScript must be cached before switchCameraFunction and
		// gameCalculation dereference them.
		driveScript = (DriveScript)Vehicle.GetComponent("DriveScript");
		smoothFollowScript = (SmoothFollowCSharp)OutSideCamera.GetComponent("SmoothFollowCSharp");
		
		timeRemaning.text= " " +(int) mytime + " Sec";
		// mAudioSource1 plays crash sounds with linear distance rolloff, and mAudioSource2 plays
		// the parking clip.
		mAudioSource1 =  Vehicle.AddComponent<AudioSource>();
		mAudioSource1.rolloffMode = AudioRolloffMode.Linear;
		mAudioSource2 =  Vehicle.AddComponent<AudioSource>();
		
		levelStrip.GetComponent<SpriteRenderer>().sprite = Resources.Load("2D/LevelSelection/Levels Text/l"+PlayerPrefs.GetInt("Level"), typeof(Sprite)) as Sprite;
		
		// The level strip slides in after 1 s and out at 2 s, and the second strip does the same
		// at 2.5 s and 5 s, each move lasting 1 s.
		iTween.MoveTo(levelStrip, iTween.Hash("x", 0f , "easeType", iTween.EaseType.easeOutBack , "loopType", iTween.LoopType.none, "time" , 1f,"delay" , 1f));
		iTween.MoveTo(levelStrip, iTween.Hash("x", -8f , "easeType", iTween.EaseType.easeInBack , "loopType", iTween.LoopType.none , "time" , 1f,"delay" , 2f));
		iTween.MoveTo(planefligthstrip, iTween.Hash("x", 0f , "easeType", iTween.EaseType.easeOutBack , "loopType", iTween.LoopType.none, "time" , 1f,"delay" , 2.5f));
		iTween.MoveTo(planefligthstrip, iTween.Hash("x", -8f , "easeType", iTween.EaseType.easeInBack , "loopType", iTween.LoopType.none , "time" , 1f,"delay" , 5f));
		
		// Setting 3 before the call selects the outside chase view, which leaves cameraPosition at
		// 1.
		cameraPosition=3;
		switchCameraFunction();
	
	}
	void Update(){
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKey (KeyCode.Home) || Input.GetKey (KeyCode.Escape) || Input.GetKey (KeyCode.F2)) {
				PlayerPrefs.SetInt ("unityad", 0);
				return;
			}
		}
		gameCalculation();
		int CameraID =0;
		
		// CameraID starts at 0 each frame, so an ended touch is handled only at index 0 or at the
		// index of a touch that began earlier in the same loop.
		if(Input.touchCount>0){
			
			for(int i=0;i<Input.touchCount;i++){
				
				touch=Input.GetTouch(i);
				
				ray = HudCamera.ScreenPointToRay(touch.position);
				
				if(Physics.Raycast(ray,out hit)){
					
					if(touch.phase==TouchPhase.Began){
						CameraID= i;
						touchBegainFunctions(hit);
					}
					
					if(touch.phase==TouchPhase.Ended&&i==CameraID){
						touchEndFunctions(hit);
					}
				}
				
			}
			
		}
		
		myRay = HudCamera.ScreenPointToRay(Input.mousePosition);
		if(Physics.Raycast(myRay,out hit)){
			
			if(Input.GetMouseButtonUp(0)&&!isPause){
				
				BtnFunctions(hit);
				
			}
		}
		// The cast truncates the value, so 42.7 seconds displays as " 42 Sec".
		timeRemaning.text= " " +(int) mytime + " Sec";
		lifesRemaining.text = " x " + lifes;
		
	}
	
	public void CheckPreferences(){
	}
	
	void touchBegainFunctions(RaycastHit mhit){
		
		
	}
	
	void touchEndFunctions(RaycastHit mhit){
		
	}
	
	void BtnFunctions(RaycastHit mhit){
		
	}
	
	public void CameraButton(){
		switchCameraFunction();

	}
	public void PauseButton(){
		Debug.Log ("Pause Button Click = " + pauseButtonClick);
		if (pauseButtonClick == 1) {
			pauseButtonClick = 0;
			Debug.Log ("UnityAD");
		} else if (pauseButtonClick == 0) {
			pauseButtonClick = 1;
			Debug.Log ("Adcolony");
		}
		pauseFunction();	
	}
	/// <summary>
	/// Time drains only while not paused, and timeBarValue subtracts one extra frame's delta; e.g.
	/// mytime 50 of 100 at delta 0.02 gives 0.4998.
	/// </summary>
	public void gameCalculation(){
		if(!isPause){
			mytime= mytime - Time.deltaTime;
			
			if(!gameOver){
				timeBarValue= (mytime - Time.deltaTime )/ totalTime;
			}
		}
		
		// Completion returns before the other checks; Earning saves whichever tier was last
		// computed.
		if(endPosition && !gameOver){
			PlayerPrefs.SetInt("Earning",earning);
			PlayerPrefs.SetInt("Time",(int)mytime);
			PlayerPrefs.SetString("GameOver","LevelComplete");
			Application.LoadLevel("Game Over");
			return;
		}
		
		// Time-up sets gameOver, which freezes timeBarValue. Time-up and crash both store zero
		// earning and time.
		if(timeBarValue<=0){
			gameOver=true;
			PlayerPrefs.SetInt("Earning",0);
			PlayerPrefs.SetInt("Time",0);
			PlayerPrefs.SetString("GameOver","TimeUp");
			Application.LoadLevel("Game Over");
		}
		
		if(lifes<=0){
			
			PlayerPrefs.SetInt("Earning",0);
			PlayerPrefs.SetInt("Time",0);
			PlayerPrefs.SetString("GameOver","Crash");
			Application.LoadLevel("Game Over");
		}
		
		// The tiers by fraction left are 0.9–0.5 for 150, 0.5–0.3 for 120 and 0.3–0 for 90; later
		// ifs overwrite, so exactly 0.5 gives 120. Above 0.9 earning keeps its previous value.
		if(timeBarValue<= 0.9f && timeBarValue>= 0.5f){
			earning=150;
		}
		if(timeBarValue<= 0.5f && timeBarValue>= 0.3f){
			earning=120;
		}
		if(timeBarValue<= 0.3f && timeBarValue>= 0.0f){
			earning=90;
		}
		
		// Engine pitch climbs 0.01 per frame to about 2 while raceOn is true, then falls back
		// toward 1 when it is false.
		if(Vehicle.audio.pitch<=2){
			if(driveScript.raceOn){
				Vehicle.audio.pitch+=0.01f;
			}
		}
		
		if(Vehicle.audio.pitch>1){
			if(!driveScript.raceOn){
				Vehicle.audio.pitch-=0.01f;
			}
		}
	}
	
	
	public void playCrashSound(){
		
		
		mAudioSource1.PlayOneShot (crashSoundClip);
	}
	
	public void playBusStart(){
		Vehicle.audio.PlayOneShot(busStartClip);
	}

	public void playParkingSound(){
		mAudioSource2.PlayOneShot(ParkingClip);

	}
	public void playBreakSound(){
	}
	
	public void playBusSound(){
		Vehicle.audio.Play();
	}
	public void stopBusSound(){
		Vehicle.audio.Stop();
	}
	
	/// <summary>
	/// Further calls from the same crash are ignored until the flag is re-armed; each counted hit
	/// plays the crash sound and the "Life Text" animation.
	/// </summary>
	public void consumeLife(){
		if(consumeLifeFlag){
			playCrashSound();
			lifes--;
			consumeLifeFlag=false;
			lifesRemaining.animation.Play("Life Text");
		}
		
	}
	public void setConsumeLifeFlag(){
		consumeLifeFlag=true;
	}
	/// <summary>
	/// VehicleSwitch 1 returns control to Vehicle1 and 2 hands it to Vehicle2; other values do
	/// nothing. driveScript is re-cached so that braking and pausing act on the new vehicle.
	/// </summary>
	public void VehicleSwitch(){
		
		if(PlayerPrefs.GetInt("VehicleSwitch")==1){
			 Vehicle2.GetComponent<DriveScript>().enabled=false;
			Vehicle2.GetComponent<AudioSource>().enabled=false;

			car1camera.SetActive(true);

			raceobject.checkVehicles(1);
			PlayerPrefs.SetInt("Vehicle",1);
			Vehicle2arrow.SetActive(false);
			Vehicle1.GetComponent<DriveScript>().enabled=true;
			Vehicle1.GetComponent<AudioSource>().enabled=true;
			Vehicle=Vehicle1;
			driveScript = (DriveScript)Vehicle.GetComponent("DriveScript");
			
		}else if(PlayerPrefs.GetInt("VehicleSwitch")==2){

			Vehicle1.GetComponent<DriveScript>().enabled=false;
			Vehicle1.GetComponent<AudioSource>().enabled=false;
			Vehicle1arrow.SetActive(false);
			car1camera.SetActive(false);
			// Resetting to 3 makes the following switchCameraFunction call show the outside view
			// around the second vehicle's target.
			cameraPosition = 3;
				ending.SetActive(true);

			PlayerPrefs.SetInt("Vehicle",2);
			raceobject.checkVehicles(2);
			Vehicle2arrow.SetActive(true);
			car2camera.SetActive(true);
			Vehicle2.GetComponent<DriveScript>().enabled=true;
			Vehicle2.GetComponent<AudioSource>().enabled=true;
			Vehicle=Vehicle2;
			driveScript = (DriveScript)Vehicle.GetComponent("DriveScript");
			switchCameraFunction();
		}
	}

	public void BusStopFunction(){
		driveScript.applyBreak();
	}
	/// <summary>
	/// A timeScale of 0 halts physics and makes deltaTime zero; isPause also blocks the countdown
	/// and HUD clicks until resumeFunction reverses each step.
	/// </summary>
	public void pauseFunction(){

		hudObj.SetActive(false);
		Time.timeScale=0;
		Vehicle.GetComponent<AudioSource>().volume=0;
		isPause=true;
		driveScript.applyBreak();
		pauseMenu.SetActive(true);
	}

	public void resumeFunction(){

			Time.timeScale=1;
			hudObj.SetActive(true);
			isPause=false;
			driveScript.releaseBreak();
			Vehicle.GetComponent<AudioSource>().volume=1;
			hudObj.SetActive(true);
			pauseMenu.SetActive(false);
	}

	/// <summary>
	/// The target is found by tag for the saved vehicle; a value other than 1 or 2 keeps the
	/// previous target. Repeated calls cycle 3 (outside), then 1 (side, 90°), then 2 (other side,
	/// −90°), then back to 3.
	/// </summary>
	public void switchCameraFunction(){

		if(PlayerPrefs.GetInt("Vehicle")==1){

			CameraTarget =	GameObject.FindWithTag("CameraTarget");
		}
		else if(PlayerPrefs.GetInt("Vehicle")==2){

			CameraTarget =	GameObject.FindWithTag("CameraTarget1");
		}
		switch (cameraPosition) {

		case 1:CameraTarget.transform.localRotation =Quaternion.Euler(0,90,0);
			smoothFollowScript.distance=25;
			smoothFollowScript.height=8;
			cameraPosition++;
			break;
		case 8:smoothFollowScript.distance=7;
			smoothFollowScript.height=3.5f;
			cameraPosition++;
			break;
		case 2:CameraTarget.transform.localRotation =Quaternion.Euler(0,-90,0);
			smoothFollowScript.distance=25;
			smoothFollowScript.height=8;
			cameraPosition++;
			break;
		case 3:
			CameraTarget.transform.localRotation =Quaternion.Euler(25,0,0);
			
			smoothFollowScript.distance=18;
			smoothFollowScript.height=3;
			
			OutSideCamera.SetActive(true);
			outsideView.SetActive(true);
			InSideCameras[0].SetActive(false);
			InSideCameras[1].SetActive(false);
			
			cameraPosition=1;
			
			break;
		case 5 :
		case 6:
				OutSideCamera.SetActive(false);
				outsideView.SetActive(false);
			if(PlayerPrefs.GetInt("Vehicle")==1){
				InSideCameras[0].SetActive(true);
			}
			if(PlayerPrefs.GetInt("Vehicle")==2){
				InSideCameras[1].SetActive(true);
			}
				
				cameraPosition=1;
			
			break;
		}
		
	}

	/// <summary>
	/// Every vehicle is deactivated first, so only the one matching the saved Vehicle value, 1 or
	/// 2, ends up active.
	/// </summary>
	public void checkVehicles(){
		Debug.Log("hud script check Vehicle ");
		for (int i = 0; i<Vehicels.Length ; i++) {
			Vehicels[i].SetActive(false);
		}


		if(	PlayerPrefs.GetInt("Vehicle") ==1){

			Vehicels[0].SetActive(true);
			Vehicle=Vehicels[0];
		}
		if(	PlayerPrefs.GetInt("Vehicle") ==2){
			
			Vehicels[1].SetActive(true);
			Vehicle=Vehicels[1];
		}


	}
	public void set_Vehicles_Inactive(){

		for (int i = 0; i <2; i++) {
			Vehicels[i].GetComponent<DriveScript>().enabled=false;
		}
	}

	/// <summary>
	/// Level 0 gets 90 s and 5 lives, and levels 1–12 get 100 s. Level 14 gets 120 s, and 13 and
	/// 15–25 get 160 s. Levels 1–25 all get 1 life, and numbers outside 0–25 leave both fields
	/// unchanged.
	/// </summary>
	void setLevelValues(){
		
		
		switch (PlayerPrefs.GetInt("Level")){
			
		case 0:
			mytime=90;lifes=5;break;
		case 1:
			mytime=100;lifes=1;break;
		case 2:
			mytime=100;lifes=1;break;
		case 3:
			mytime=100;lifes=1;break;
		case 4:
			mytime=100;lifes=1;break;
		case 5:
			mytime=100;lifes=1;break;
		case 6:
			mytime=100;lifes=1;break;
		case 7:
			mytime=100;lifes=1;break;
		case 8:
			mytime=100;lifes=1;break;
		case 9:
			mytime=100;lifes=1;break;
		case 10:
			mytime=100;lifes=1;break;
		case 11:
			mytime=100;lifes=1;break;
		case 12:
			mytime=100;lifes=1;break;
		case 13:
			mytime=160;lifes=1;break;
		case 14:
			mytime=120;lifes=1;break;
		case 15:
			mytime=160;lifes=1;break;
		case 16:
			mytime=160;lifes=1;break;
		case 17:
			mytime=160;lifes=1;break;
		case 18:
			mytime=160;lifes=1;break;
		case 19:
			mytime=160;lifes=1;break;
		case 20:
			mytime=160;lifes=1;break;
		case 21:
			mytime=160;lifes=1;break;
		case 22:
			mytime=160;lifes=1;break;
		case 23:
			mytime=160;lifes=1;break;
		case 24:
			mytime=160;lifes=1;break;
		case 25:
			mytime=160;lifes=1;break;
		}
		
	}

}
