/*
 * Runs one gameplay scene. At wake it collects the level roots under totalLevels_Parent, turns on
 * the one whose index is stored in the "Selected_level" pref, and then either plays a four-step
 * typed intro on first launch or goes straight to a two-second loading screen. The loading screen
 * leads to the day objective, whose OK button sets up the level, for some levels by running a
 * timed cutscene before placing the mother and camera at the level's spawn child. During play, UI
 * and trigger events call taskHandler, the activity on/off pairs and the control-swap methods,
 * which share levelTasks and the third-person and vehicle control objects. Completion and failure
 * share one flag, so only the first outcome runs; either outcome hides the level, near-freezes
 * time and requests an ad once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Invector.vCharacterController;

public class Gameplay_Script_Handler : MonoBehaviour
{
	[Header("### Objective Screens and Objective Text ###")]
	public GameObject objective_dailoug;
	public GameObject small_dailoug;
	public GameObject secObjective_dailoug;


	//Objective text dialoug
	public string[] objectiveText;
	/// <summary>
	/// Secondary objective lines, indexed by the numbers taskHandler and the cutscenes pass to
	/// openSecondaryObjective. Every index used there, up to 43, must exist here.
	/// </summary>
	public string[] secObjective;
	public string[] smallobjtext;

	[Header("### Assign Gameplay Button ###")]
	public GameObject gp_1; // Pause Button Canvas Parent Game Object
	public GameObject gp_2; // Pause Button AD
	public GameObject gp_3; // vehicle controls

	[Header("### Loading Screen ###")]
	public GameObject loadingScreenObject;

	[Header("### Level Paused Dialoug ###")]
	public GameObject pause_dailoug;

	[Header("### Level Failed Dialoug ###")]
	public GameObject level_fail;

	[Header("### Level Complete Dialoug ###")]
	public GameObject level_complete;

	[Header("### Total Levels in Scene ###")]
	[Header("-- No need to assign levels here automatically assigned on runtime --")]
	[SerializeField]
 	GameObject[] totalLevels;
	/// <summary>
	/// Every direct child of this object becomes one level, in hierarchy order. Within a level,
	/// child 0 is where the car is placed, child 1 is where the player spawns, and the last child
	/// is the level-complete trigger.
	/// </summary>
	public GameObject totalLevels_Parent;
 	public GameObject All_Game_Objects;
	public GameObject DoorOpenBtn;
	public GameObject[] Door;
	public GameObject Tutorial_hint;
	
	[Header("### Other Gameplay Variables ###")]
	public bool level_complete_or_fail_event;
	/// <summary>
	/// Guards showAds so the fail or complete flow requests its interstitial at most once per scene
	/// load.
	/// </summary>
	public bool displayAdsOnce;
	public bool level_complete_test;
	public bool level_fail_test;
	public bool sprayingWater;
	public GameObject rate_us_dialoug;
	public int selectedLevel_Prefs;
	public int unlockedLevel_Prefs;
	/// <summary>
	/// Step counter read and advanced by taskHandler. It starts at 0 on every scene load and is
	/// shared by all task types, so a level should drive only one task type.
	/// </summary>
	public int levelTasks;
    
    public GameObject fadeToBlack;
	public GameObject vehicleControls;
	public GameObject thirdPersonControl;
    public GameObject thirdPersonPlayerCam;
    public GameObject vehicleCam;
    public GameObject thirdPersonPlayer_Mother;
    public GameObject thirdPersonPlayer_father;
    public GameObject thirdPersonPlayer_Son;
    public GameObject thirdPersonPlayer_Daughter;
    public GameObject baby_cam;
    public GameObject playerCar;
    public GameObject Bicycle_control;
    public GameObject bicycle_cam;
    public GameObject bicycle_canvas;

    public GameObject playerFireTruck;
	public GameObject playerCarEnter;
	public GameObject playerTruckEnter;
	public GameObject fireFighterClothes;
	public GameObject civilClothes;
	public GameObject timerBg;
	public GameObject hoseInHand_Person;
	public GameObject sprayWater;
	public GameObject vaccumbutton;

	public GameObject cameracutscene1;
	public GameObject Cutscene2;
	public GameObject Cutscene3;
	public GameObject cutscene5;
	public GameObject cutscene6;
	public GameObject Cutscene7;
	public GameObject Cutscene8;
	public GameObject Cutscene9;
	public GameObject Cutscene_new;
	public GameObject neighbour;
	public GameObject level_complete_trigger;
	public GameObject kid_son;
	public Texture civilClothes_tex;
	public Texture firefighterClothes_tex;
	public Material pantsMaterial;
	
	
	public GameObject joystick;
	public Image imageParent;
	public Image imageFiller;
	public GameObject ActionButton;
	
	public GameObject carcam;
	public Slider taskslider;
	public Slider fireSlider;
	public GameObject[] fireInLevels;
	public GameObject[] Water;

	public GameObject[] Moving_Obj;
	public GameObject VaccumMan;
	
	public GameObject Guitar_Mom;
	public GameObject Guitar_button;
	public GameObject Baloons_cutscene;
	public GameObject cutscene_kids_arrival;
	public GameObject homework_panel;
	public GameObject maths_panel;
	
    public GameObject birthday_cutscene;
	public GameObject training;
	public GameObject BikeButtons;
	public GameObject StuntsButtons;

	public GameObject Bike;
	public GameObject crying;
    public GameObject cutsceneLevel8;
    public GameObject cutsceneLevel9;
    public GameObject Touchpad;
    
    public GameObject Legacy_dad;
    public GameObject Visit_doctor;
    public GameObject Congratulation_dl_cutscene;
    public GameObject Congratulation_dialoge;
    
    public GameObject AI_position;
    
    public GameObject tutorial;
    public GameObject tutorial_walk;
    public Animator MomAnimator;
    public string[] TutorialText;
    public GameObject IntroductionDialog;
    /// <summary>
    /// Index of the current intro step. Because it is static, its value is not reset when the scene
    /// reloads within the same run.
    /// </summary>
    static int countOfIntroMsg = 0;
    public GameObject IntroductionDialogOkBtn;
    public GameObject charactersImages;


	public RuntimeAnimatorController Animator_pickup;
	public RuntimeAnimatorController Animator_Default;


	/// <summary>
	/// Backing field for options_count. The property only reads and writes it, with no checks.
	/// </summary>
	private int option;
	public int options_count{
		get {
			return option;
		}
		set {
			option = value;
		}
	}



	/// <summary>
	/// Input target for the bike controls: Accelerate, Brake and Steer write into it, and the stunt
	/// coroutines read its inStunt and crashed flags.
	/// </summary>
	public controlHub hub;

	/// <summary>
	/// Successful stunt tallies. The Check…Finish coroutines increase them only when hub.crashed is
	/// false once the stunt ends.
	/// </summary>
	[HideInInspector]
	public int Flip360Count = 0;
	[HideInInspector]
	public int Flip180Count = 0;
	[HideInInspector]
	public int BunnyHopCount = 0;

	[SerializeField]
	public Stunts stunts;

	[System.Serializable]
	public class Stunts{
		public GameObject Flip360;
		public GameObject Flip180;
		public GameObject BunnyHop;
	}


	/// <summary>
	/// Static handle to the running instance, set in Awake. Other code in this file, such as
	/// taskHandler, reaches the car through it.
	/// </summary>
	public static Gameplay_Script_Handler gsh = null;

	private bool racePressed = false;
	private bool brakePressed = false;
	/// <summary>
	/// Holds the pending pause coroutine so that resume_game_play can stop it before it sets the
	/// near-zero time scale.
	/// </summary>
	private IEnumerator pauseTimeScaler;


    /// <summary>
    /// Builds the level list, starts gameplay music, reads the saved level indices and activates
    /// the chosen level before deciding between the intro story and the loading screen.
    /// </summary>
    void Awake()
    {
		gsh = this;
		All_Game_Objects.SetActive(true); // Activate all before loading the selected level to get all levels Transforms in totalLevels variable

        // Reads the children after All_Game_Objects has been activated, so the array always has
        // one entry per child of totalLevels_Parent, in order.
        totalLevels = new GameObject[totalLevels_Parent.transform.childCount];
        for (int i = 0; i < totalLevels_Parent.transform.childCount; i++)
        {
            totalLevels[i] = totalLevels_Parent.transform.GetChild(i).gameObject;
        }

		// The sound manager is optional, so every use of it in this file is null-checked. Its
		// AudioListener is switched on here and switched off again when a level ends.
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.playMusic_Sound (SoundManager_Script._instance.gpSound);
			SoundManager_Script._instance.gameObject.GetComponent<AudioListener> ().enabled = true;
		}

		Debug.Log ("Hide Banner and Log Screen Event Call Sent");
		ConsoliPELDERIXUtills.hideBanner ();
		// Both values default to 0 when the prefs are missing, so a fresh install starts at level
		// 0 with only level 0 unlocked.
		selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level", 0);
		CustomAnalytics.logLevelStarted ("User started playing : ", selectedLevel_Prefs.ToString ());
		unlockedLevel_Prefs = PlayerPrefs.GetInt ("unlockLevel", 0);

		// Time.timeScale is global and survives scene loads, so a scene reached while the game was
		// paused near zero would otherwise stay frozen.
		Time.timeScale = 1;
         PlayerPrefs.SetInt("ChartBoastPart", 1);
         // An out-of-range saved index activates no level. Later code that indexes totalLevels
         // with the same value would then fail.
         if (selectedLevel_Prefs < totalLevels.Length){
			loadNextLevel (selectedLevel_Prefs);
         }
                
		// The intro runs only while "Game_started" is 0, and the pref is set to 1 straight away,
		// so later loads skip to the loading screen.
		if (PlayerPrefs.GetInt ("Game_started", 0) == 0) {
			TutorialStory ();
			PlayerPrefs.SetInt ("Game_started", 1);
		}else {
			StartCoroutine (loadScreenDisplay ());
			tutorial.SetActive(false);
		}

    }
    
    /// <summary>
    /// Shows intro step countOfIntroMsg: the matching tutorial child, the matching character image
    /// for steps 0–3, and then, after 4 s, the typed text.
    /// </summary>
    public void TutorialStory(){
		Debug.Log ("Variable Count :" + countOfIntroMsg);

		// charactersImages only needs children for steps 0 to 3.
		if (countOfIntroMsg < 4) {
			charactersImages.transform.GetChild (countOfIntroMsg).gameObject.SetActive (true);
		}
		tutorial.transform.GetChild(countOfIntroMsg).gameObject.SetActive(true);
       	StartCoroutine (ShowMessage() );
    } 
    
    /// <summary>
    /// Waits 4 s in scaled time before the intro text appears, so the step's tutorial child shows
    /// alone first.
    /// </summary>
    IEnumerator ShowMessage() {
        yield return new WaitForSeconds(4f);
        initializeTutorial_Text();
    }
    
    /// <summary>
    /// TutorialText needs an entry for each step, so four entries for the four steps that
    /// OkBtnPressedOfTutorial walks through. The text target is child 1 / child 0 of
    /// IntroductionDialog.
    /// </summary>
    private void initializeTutorial_Text(){
         Intro_text(TutorialText[countOfIntroMsg], IntroductionDialog.transform.GetChild(1).GetChild(0).GetComponent<Text>());
         IntroductionDialog.SetActive(true);
         small_dailoug.SetActive(false);
    }


    /// <summary>
    /// Clears the field and starts typing. The OK button stays hidden until
    /// StartTextAnimationForIntro finishes.
    /// </summary>
    void Intro_text(string message, Text textfield)
	{
		textfield.text = (null);
 		StartCoroutine(StartTextAnimationForIntro(message, textfield));
	}
	/// <summary>
	/// Appends one character every 0.08 s. For example, a 50-character message takes 4 s before the
	/// OK button appears.
	/// </summary>
	IEnumerator StartTextAnimationForIntro(string message, Text textfield)
	{
		for (int i = 0;i<message.Length;i++)
		{
			textfield.text += message[i];
			yield return new WaitForSeconds(0.08f);
		}
        IntroductionDialogOkBtn.SetActive(true);
	}


	/// <summary>
	/// Closes the current intro step and advances. After the fourth step (count reaches 4) it hides
	/// the whole tutorial and moves to the loading screen; otherwise it shows the next step.
	/// </summary>
	public void OkBtnPressedOfTutorial(){
         IntroductionDialog.SetActive(false);
 		tutorial.transform.GetChild(countOfIntroMsg).gameObject.SetActive(false);
		if (countOfIntroMsg < 4) {
			charactersImages.transform.GetChild (countOfIntroMsg).gameObject.SetActive (false);
		}
        IntroductionDialogOkBtn.SetActive(false);
        // The step's objects are turned off before the increment, so they are the ones
        // TutorialStory turned on for this same index.
        countOfIntroMsg++;
		if(countOfIntroMsg == 4){
			tutorial.SetActive(false);
			StartCoroutine (loadScreenDisplay ());
		}else{
			TutorialStory ();
		}
    }

    /// <summary>
    /// Only activates the level root. It never deactivates the others, so it relies on the chosen
    /// root being the only one turned on.
    /// </summary>
    void loadNextLevel(int levelNumber){
        totalLevels[levelNumber].SetActive(true);
    }

    /// <summary>
    /// Plays cameracutscene1 for 3.5 s and then hands control to the mother at the level's spawn
    /// child. Level 4's setup switches her animator controller just after starting this.
    /// </summary>
    IEnumerator delayedCutscene1() {
 
		cameracutscene1.SetActive (true);
		yield return new WaitForSeconds(3.5f);
 		thirdPersonPlayer_Mother.SetActive(true);
        thirdPersonPlayerCam.SetActive(true);
        // Child 1 of the current level is the player spawn point. Both position and rotation are
        // copied.
        thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
        thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
		loadThirdPersonControls();
		cameracutscene1.SetActive (false);

    }
    /// <summary>
    /// Same pattern as the other cutscenes: the root and its child 0 are shown for 5 s, then the
    /// mother is placed at spawn with third-person controls.
    /// </summary>
    IEnumerator delayedCutscene2() {
        Cutscene2.SetActive (true);
		Cutscene2.transform.GetChild (0).gameObject.SetActive (true);
 		yield return new WaitForSeconds(5f);
  		Cutscene2.transform.GetChild (0).gameObject.SetActive (false);
   		loadThirdPersonControls();
  		thirdPersonPlayer_Mother.SetActive(true);
 		thirdPersonPlayerCam.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
        thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
        Cutscene2.SetActive (false);

    }

    /// <summary>
    /// Used by level 6. After 4 s it gives the mother the pickup animator and places both her, at
    /// child 1, and the car, at child 0.
    /// </summary>
    IEnumerator delayedCutscene8() {
        Cutscene8.SetActive (true);
		Cutscene8.transform.GetChild (0).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4f);
  		Cutscene8.transform.GetChild (0).gameObject.SetActive (false);
        Cutscene8.SetActive (false);
    		  loadThirdPersonControls();
		// The controller is swapped while the mother may still be inactive, so she starts in the
		// pickup set when she is enabled on the next line.
		thirdPersonPlayer_Mother.GetComponent<Animator> ().runtimeAnimatorController = Animator_pickup;
		thirdPersonPlayer_Mother.SetActive(true);
 		thirdPersonPlayerCam.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
		playerCar.SetActive (true);
		playerCar.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
		playerCar.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
		
    }
    
    /// <summary>
    /// After 3 s it hands control to the daughter and baby_cam instead of the mother and the usual
    /// third-person camera.
    /// </summary>
    IEnumerator delayedCutscene9() {
        Cutscene9.SetActive (true);
		Cutscene9.transform.GetChild (0).gameObject.SetActive (true);
		 yield return new WaitForSeconds(3f);
		Cutscene9.transform.GetChild (0).gameObject.SetActive (false);
        Cutscene9.SetActive (false);
		loadThirdPersonControls();
		// The daughter uses the same spawn child as the mother does in the other levels.
		thirdPersonPlayer_Daughter.SetActive(true);
		baby_cam.SetActive(true);
		thirdPersonPlayer_Daughter.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Daughter.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
	
    }
    
    /// <summary>
    /// Used by level 1: a 4 s cutscene, then the mother spawns with third-person controls.
    /// </summary>
    IEnumerator delayedCutscene5() {
        cutscene5.SetActive (true);
		cutscene5.transform.GetChild (0).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4f);
  		cutscene5.transform.GetChild (0).gameObject.SetActive (false);
        loadThirdPersonControls();
		cutscene5.SetActive (false);
        thirdPersonPlayer_Mother.SetActive(true);
 		thirdPersonPlayerCam.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
       
    }
    
    /// <summary>
    /// Same 4 s cutscene and spawn sequence as delayedCutscene5, using cutscene6.
    /// </summary>
    IEnumerator delayedCutscene6() {
        cutscene6.SetActive (true);
		cutscene6.transform.GetChild (0).gameObject.SetActive (true);
		yield return new WaitForSeconds(4f);
  		cutscene6.transform.GetChild (0).gameObject.SetActive (false);
        cutscene6.SetActive (false);
        loadThirdPersonControls();
		thirdPersonPlayer_Mother.SetActive(true);
 		thirdPersonPlayerCam.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
        
    }
    /// <summary>
    /// Its child 0 is turned on but only the root is turned off, so child 0 stays active inside the
    /// hidden root.
    /// </summary>
    IEnumerator delayedCutsceneLevel8() {
        cutsceneLevel8.SetActive (true);
		cutsceneLevel8.transform.GetChild (0).gameObject.SetActive (true);
        yield return new WaitForSeconds(4f);
        cutsceneLevel8.SetActive (false);
    		  loadThirdPersonControls();
    		thirdPersonPlayerCam.SetActive(true);
    		 thirdPersonPlayer_Mother.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
		
        
    }
    
    /// <summary>
    /// Same sequence as delayedCutsceneLevel8, using cutsceneLevel9.
    /// </summary>
    IEnumerator delayedCutsceneLevel9() {
        cutsceneLevel9.SetActive (true);
		cutsceneLevel9.transform.GetChild (0).gameObject.SetActive (true);
        yield return new WaitForSeconds(4f);
        cutsceneLevel9.SetActive (false);
    		  loadThirdPersonControls();
    		thirdPersonPlayerCam.SetActive(true);
    		 thirdPersonPlayer_Mother.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
		
        
    }
    
    /// <summary>
    /// Hides the player, camera, dad and car, shows the congratulation cutscene for 3.5 s, and then
    /// completes the level.
    /// </summary>
    IEnumerator Hospital_Visit() {
        thirdPersonPlayer_Mother.SetActive(false);
        thirdPersonPlayerCam.SetActive(false);
        Legacy_dad.SetActive(false);
        playerCar.SetActive(false);
        Congratulation_dl_cutscene.SetActive(true);
        Congratulation_dialoge.SetActive(true);
        yield return new WaitForSeconds(3.5f);
        Congratulation_dialoge.SetActive(false);
        Congratulation_dl_cutscene.SetActive(false);
		// The 0.5 s delay is added to the 3.5 s above, so the completion screen appears about 4 s
		// after this coroutine starts.
		level_complete_dailoug(.5f);
        
    }
    
    /// <summary>
    /// Two stages: child 0 for 4 s, then child 1 for 2 s. Only then are third-person controls
    /// restored, and the mother is not moved.
    /// </summary>
    IEnumerator delayedCutscene3() {
        Cutscene3.SetActive (true);
		Cutscene3.transform.GetChild (0).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4.0f);
  		Cutscene3.transform.GetChild (0).gameObject.SetActive (false);
  		Cutscene3.transform.GetChild (1).gameObject.SetActive (true);
  		yield return new WaitForSeconds(2f);
  		Cutscene3.transform.GetChild (1).gameObject.SetActive (false);
        Cutscene3.SetActive (false);
        loadThirdPersonControls();
   
    }
    
     /// <summary>
     /// Two 4 s stages. Control returns with a fade and secondary objective 3 instead of a player
     /// spawn.
     /// </summary>
     IEnumerator delay_kids_arrival() {

        cutscene_kids_arrival.SetActive(true);
		cutscene_kids_arrival.transform.GetChild (0).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4f);
  		cutscene_kids_arrival.transform.GetChild (0).gameObject.SetActive (false);
  		cutscene_kids_arrival.transform.GetChild (1).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4f);
  		cutscene_kids_arrival.transform.GetChild (1).gameObject.SetActive (false);
        cutscene_kids_arrival.SetActive (false);
        

		// Any positive speed gives the same fade, so 0.3 here behaves like 0.5 elsewhere.
		StartCoroutine (initFadeToBlack (0.3f));
		openSecondaryObjective(3);
  
    }
    
      /// <summary>
      /// Used by level 7. It fades in, plays two 4 s stages, fades again and then spawns the
      /// mother.
      /// </summary>
      IEnumerator Birthday() {
          
        StartCoroutine (initFadeToBlack (0.5f));
        birthday_cutscene.SetActive (true);
  		birthday_cutscene.transform.GetChild (0).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4f);
  		birthday_cutscene.transform.GetChild (0).gameObject.SetActive (false);
  		birthday_cutscene.transform.GetChild (1).gameObject.SetActive (true);
  		yield return new WaitForSeconds(4f);
  		birthday_cutscene.transform.GetChild (1).gameObject.SetActive (false);
        birthday_cutscene.SetActive (false);
        StartCoroutine (initFadeToBlack (0.3f));
        
        loadThirdPersonControls();
        thirdPersonPlayer_Mother.SetActive(true);
 		thirdPersonPlayerCam.SetActive(true);
		thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
		thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
        
    }

	/// <summary>
	/// Hides Touchpad and shows it again 4 s later, in scaled time, so a pause in between delays
	/// its return.
	/// </summary>
	public void take_touch(){
		StartCoroutine (delayedtouch ());
	}
	
	IEnumerator delayedtouch() {
         
        Touchpad.SetActive(false);
        yield return new WaitForSeconds(4f);
        Touchpad.SetActive(true);
    }

    /// <summary>
    /// Advances a task chain by one step per call. taskNum picks the chain and levelTasks picks the
    /// step. Within a branch at most one block matches, because levelTasks only changes at the end.
    /// A step with no block shows nothing but still advances the counter.
    /// </summary>
    public void taskHandler(int taskNum){
        
        //PreFlight Tasks
		if (taskNum == 0) {
  			if (levelTasks == 0) {
				openSecondaryObjective (39);
            }
			if (levelTasks == 1) {
				openSecondaryObjective (40);
			}
			if (levelTasks == 2) {
				openSecondaryObjective (41);
			}
			if (levelTasks == 3) {
				openSecondaryObjective (42);
			}
			if (levelTasks == 4) {
				openSecondaryObjective (43);
			}
			// For example, a fifth call with taskNum 0 shows objective 43 and leaves levelTasks at
			// 5, so any further call only keeps counting.
			levelTasks++;
		}
		
		
		//Aeroplane Tasks
		if (taskNum == 1) {
  			if (levelTasks == 0) {
  			    openSecondaryObjective(6);
            }
  			if (levelTasks == 1) {
  			    openSecondaryObjective(7);
  			}
  			if (levelTasks == 2) {
  			    openSecondaryObjective(8);
  			}
  			if (levelTasks == 3) {
  			    openSecondaryObjective(9);
  			}
  			if (levelTasks == 4) {
  			    openSecondaryObjective(33);
            }
			levelTasks++;
		}
		
		//Ship Task
		if (taskNum == 2) {
  			if (levelTasks == 0) {
				openSecondaryObjective (18);
            }
			if (levelTasks == 1) {
				openSecondaryObjective (15);
			}
			if (levelTasks == 2) {
				openSecondaryObjective (16);
			}
			if (levelTasks == 3) {
				openSecondaryObjective (17);
			}
			levelTasks++;
		}
		
		//Vehicle Task
		if (taskNum == 3) {
  			if (levelTasks == 0) {
				openSecondaryObjective (38);
            }
			if (levelTasks == 1) {
				openSecondaryObjective (12);
			}
			if (levelTasks == 2) {
				openSecondaryObjective (13);
			}
			// Step 3 of the vehicle chain ends the drive. The mother is set at playerCarEnter with
			// on-foot controls, the dad is moved to the same pose, and the car is frozen.
			if (levelTasks == 3) {
				
				
			thirdPersonPlayer_Mother.transform.position = playerCarEnter.transform.position;
			thirdPersonPlayer_Mother.transform.rotation = playerCarEnter.transform.rotation;
			thirdPersonPlayer_Mother.SetActive (true);
			loadThirdPersonControls();
			thirdPersonPlayerCam.SetActive (true);
            vehicleCam.SetActive (false);
			
			Legacy_dad.transform.position = playerCarEnter.transform.position;
			Legacy_dad.transform.rotation = playerCarEnter.transform.rotation;
			
			// canControl stops car input and a kinematic Rigidbody stops physics moving the car,
			// so it stays where it was left.
			gsh.playerCar.GetComponent<RCC_CarControllerV3> ().canControl = false;
			gsh.playerCar.GetComponent<Rigidbody>().isKinematic = true;
			
			
			
				openSecondaryObjective (14);
			}
			
			// The next two calls finish the chain: step 4 shows objective 32 and reveals
			// Visit_doctor, and step 5 shows 35 and starts Hospital_Visit, which ends the level.
			if (levelTasks == 4) {
				openSecondaryObjective (32);
				Visit_doctor.SetActive(true);
			}
			
			if (levelTasks == 5) {
				openSecondaryObjective (35);
				StartCoroutine(Hospital_Visit());
			}
			
			levelTasks++;
		}
		
		
		
		//Metro Task
		if (taskNum == 4) {
  			if (levelTasks == 0) {
				openSecondaryObjective (0);
            }
			if (levelTasks == 1) {
				openSecondaryObjective (1);
			}
			if (levelTasks == 2) {
				openSecondaryObjective (2);
			}
			if (levelTasks == 3) {
				openSecondaryObjective (3);
			}
			if (levelTasks == 4) {
				openSecondaryObjective (4);
			}
 			if (levelTasks == 5) {
 			    openSecondaryObjective(5);
 			}
  			if (levelTasks == 6) {
  			    openSecondaryObjective(6);
  			}

			levelTasks++;
		}
		
		
		//Wedding Task
		if (taskNum == 5) {
  			if (levelTasks == 0) {
  			    openSecondaryObjective(11);
  			    crying.SetActive(true);
  			}
			if (levelTasks == 1) {
				openSecondaryObjective (20);
			}
			
			if (levelTasks == 2) {
				openSecondaryObjective (21);
			}
			
			if (levelTasks == 3) {
				openSecondaryObjective (22);
			}
			
			if (levelTasks == 4) {
				openSecondaryObjective (32);
			}
			levelTasks++;
		}
		
		//Water Task
		if (taskNum == 6) {
			if (levelTasks == 0) {
				openSecondaryObjective (23);
			}
			if (levelTasks == 1) {
				openSecondaryObjective (24);
			}
			if (levelTasks == 2) {
				openSecondaryObjective (25);
			}
			// Step 3 of the water chain leaves the car the same way the vehicle chain does, but
			// without moving the dad.
			if (levelTasks == 3) {
				openSecondaryObjective (26);
			thirdPersonPlayer_Mother.transform.position = playerCarEnter.transform.position;
			thirdPersonPlayer_Mother.transform.rotation = playerCarEnter.transform.rotation;
			thirdPersonPlayer_Mother.SetActive (true);
			gsh.playerCar.GetComponent<RCC_CarControllerV3> ().canControl = false;
			gsh.playerCar.GetComponent<Rigidbody>().isKinematic = true;
			loadThirdPersonControls();
			thirdPersonPlayerCam.SetActive (true);
            vehicleCam.SetActive (false);
			}
			levelTasks++;
		}
		
		//Bomb Task
		if (taskNum == 7) {
  			if (levelTasks == 0) {
				openSecondaryObjective (28);
            }
			if (levelTasks == 1) {
				openSecondaryObjective (29);
			}
			if (levelTasks == 2) {
				openSecondaryObjective (30);
			}
			if (levelTasks == 3) {
				openSecondaryObjective (31);
			}
			levelTasks++;
		}
	}

	public void sprayWater_ON(){	//called from gp_3 events If clicked on Fire with firefighter suit on
		sprayingWater = true;
		// The hose figure takes the father's current pose. Update then turns it toward the water
		// target every frame while sprayingWater is true.
		hoseInHand_Person.transform.position = thirdPersonPlayer_father.transform.position;
		hoseInHand_Person.transform.rotation = thirdPersonPlayer_father.transform.rotation;
		sprayWater.GetComponent<AudioSource> ().Play ();
		hoseInHand_Person.SetActive (true);
		taskslider.gameObject.SetActive (true);
		hideAllControls ();
	}
	
	/// <summary>
	/// Swaps in the vacuuming figure at the mother's pose, starts its sound, shows the progress
	/// slider and locks the on-foot controls.
	/// </summary>
	public void Vaccuum_On(){
		VaccumMan.transform.position = thirdPersonPlayer_Mother.transform.position;
		VaccumMan.transform.rotation = thirdPersonPlayer_Mother.transform.rotation;
		vaccumbutton.GetComponent<AudioSource> ().Play ();
		taskslider.gameObject.SetActive (true);
		VaccumMan.SetActive (true);
		hideAllControls ();
	}
	
	/// <summary>
	/// Same swap as Vaccuum_On, using the guitar figure and the sound on Guitar_button.
	/// </summary>
	public void Guitar_On(){
		Guitar_Mom.transform.position = thirdPersonPlayer_Mother.transform.position;
		Guitar_Mom.transform.rotation = thirdPersonPlayer_Mother.transform.rotation;
		Guitar_button.GetComponent<AudioSource> ().Play ();
		taskslider.gameObject.SetActive (true);
		Guitar_Mom.SetActive (true);
		hideAllControls ();
	}

	public void sprayWater_OFF(){	//called from gp_3 events If clicked on Fire with firefighter suit on
		sprayingWater = false;
 		if (sprayWater.GetComponent<AudioSource> ().isPlaying) {
			sprayWater.GetComponent<AudioSource>().Stop();
 		}
        // Controls and the slider are restored only when the hose figure was showing, so a
        // repeated call only clears the flag and the sound.
        if (hoseInHand_Person.activeSelf)
        {
            hoseInHand_Person.SetActive(false);
			loadThirdPersonControls();
			taskslider.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Only shows the slider. Hiding it is left to the Off methods.
	/// </summary>
	public void task_slider(){
		taskslider.gameObject.SetActive (true);
	}
	
	public void Vaccum_Off(){
		if (vaccumbutton.GetComponent<AudioSource> ().isPlaying) {
			vaccumbutton.GetComponent<AudioSource>().Stop();
 		}
        if (VaccumMan.activeSelf)
        {
            VaccumMan.SetActive(false);
			loadThirdPersonControls();
			taskslider.gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Unlike the hose and vacuum versions, this also sets the slider back to 0.1.
	/// </summary>
	public void Guitar_Off(){
		if (Guitar_button.GetComponent<AudioSource> ().isPlaying) {
			Guitar_button.GetComponent<AudioSource>().Stop();
 		}
        if (Guitar_Mom.activeSelf)
        {
			
            Guitar_Mom.SetActive(false);
			loadThirdPersonControls();
			taskslider.gameObject.SetActive(false);
			taskslider.value = 0.1f;
			
        }
	}

	/// <summary>
	/// Turns on the last child of the current level, which is where the level-complete trigger is
	/// expected to be.
	/// </summary>
	public void enableLevelCompleteTrigger(){
		totalLevels[selectedLevel_Prefs].transform.GetChild(totalLevels[selectedLevel_Prefs].transform.childCount-1).gameObject.SetActive(true);
	}

	/// <summary>
	/// Opens the door of the house chosen by GameConstants.HouseNo, which must be a valid index
	/// into Door.
	/// </summary>
	public void DoorOpenBtnPressed(){
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		Door[GameConstants.HouseNo].transform.GetComponent<Animator> ().enabled = true;
		// A trigger collider no longer blocks movement, so the player can walk through once the
		// door animation is running.
		Door[GameConstants.HouseNo].transform.GetComponent<BoxCollider> ().isTrigger = true;
		DoorOpenBtn.SetActive (false);
	}

	/// <summary>
	/// pantsMaterial is a shared Material, so changing its texture changes every renderer that uses
	/// it.
	/// </summary>
	public void civilClothesHandler(){
		civilClothes.SetActive (true);
		fireFighterClothes.SetActive (false);
		pantsMaterial.mainTexture = civilClothes_tex;
	}

	public void fireFighterClothesHandler(){
		civilClothes.SetActive (false);
		fireFighterClothes.SetActive (true);
		pantsMaterial.mainTexture = firefighterClothes_tex;
	}

    /// <summary>
    /// A positive value shows the overlay, waits 2 s, then starts the -1 pass. The -1 pass sets the
    /// animator's "fadeToBlack" flag and hides the overlay 2 s later.
    /// </summary>
    public IEnumerator initFadeToBlack(float animSpeed){
		// Only the sign matters for positive values. Any value that is neither above 0 nor exactly
		// -1, such as 0 or -0.5, finishes without doing anything.
		if (animSpeed > 0) {
			fadeToBlack.SetActive (true);
			yield return new WaitForSeconds (2f);
			StartCoroutine (initFadeToBlack (-1f));
		} else if (animSpeed == -1) {
			fadeToBlack.GetComponent<Animator> ().SetBool ("fadeToBlack",true);
			yield return new WaitForSeconds (2f);
			fadeToBlack.SetActive (false);
		}
	}

	/// <summary>
	/// Freezes the on-foot joystick, found at child 1 / child 2 of thirdPersonControl, and hides
	/// gp_3. Used while a scripted activity runs.
	/// </summary>
	public void hideAllControls(){
		thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick> ().stopMovement = true;
		gp_3.SetActive (false);
	}
	
	/// <summary>
	/// Reverses hideAllControls. The null test lets it run even when thirdPersonControl is
	/// unassigned.
	/// </summary>
	public void showAllControls(){
		if (thirdPersonControl) {
			thirdPersonControl.transform.GetChild (1).GetChild (2).GetComponent<InvectorJoystick> ().stopMovement = false;
		}
		gp_3.SetActive (true);
	}

	/// <summary>
	/// The joystick is stopped before its panel is hidden, so movement does not carry over while
	/// driving.
	/// </summary>
	public void loadCarControls(){
	thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick> ().stopMovement = true;
	vehicleControls.SetActive (true);
	thirdPersonControl.SetActive (false);
	}
	
	/// <summary>
	/// Also clears the joystick stop flag that hideAllControls or loadCarControls set, so every
	/// cutscene ending through here makes walking possible again.
	/// </summary>
	public void loadThirdPersonControls(){
	thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick> ().stopMovement = false;
	vehicleControls.SetActive (false);
	thirdPersonControl.SetActive (true);
	}
	
	/// <summary>
	/// Shows the loading screen for 2 s and then opens the day objective. Both the intro path and
	/// the direct path reach the level through this coroutine.
	/// </summary>
	IEnumerator loadScreenDisplay(){
		loadingScreenObject.SetActive (true);
		yield return new WaitForSeconds (2f);
		loadingScreenObject.SetActive (false);
		initializeObjective_Text ();
	}

	/// <summary>
	/// objectiveText needs an entry for every level index. The typed text goes into child 1 / child
	/// 0 of objective_dailoug.
	/// </summary>
	private void initializeObjective_Text(){
		objective_text (objectiveText [selectedLevel_Prefs], objective_dailoug.transform.GetChild (1).GetChild (0).GetComponent<Text> ());
		objective_dailoug.SetActive (true);
		
		small_dailoug.SetActive (false);
	}

	/// <summary>
	/// Reads the test flags and, while the hose is in use, keeps it aimed at the water.
	/// </summary>
	void Update()
	{
		// The completion test fires only on an Escape press while level_complete_test is set, and
		// the flag is cleared so it fires once.
		if (Input.GetKeyDown (KeyCode.Escape) && level_complete_test) {
			level_complete_test = false;
			level_complete_dailoug (1);
		}

		if (level_fail_test) {
			level_fail_test = false;
			level_fail_dailoug ();
		}
		
		if(sprayingWater){
			hoseInHand_Person.transform.LookAt (Water[0].transform.position);
			// In level 7 the second LookAt replaces the first in the same frame, so the hose there
			// aims at Water[1].
			if(selectedLevel_Prefs == 7){
				hoseInHand_Person.transform.LookAt (Water[1].transform.position);
			}
		}

	}




	/// <summary>
	/// The rate-us address comes from the ads SDK instance and is opened with Application.OpenURL.
	/// </summary>
	public void rateUSButton() {
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		CustomAnalytics.logDesignEvent ("User Rated from Gameplay");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
	}

	/// <summary>
	/// Hides and shows the three gameplay button groups together. Pause uses hide, and the
	/// objective flow and resume use show.
	/// </summary>
	public void hide_all_game_play_buttons(){
		gp_1.SetActive (false);
		gp_2.SetActive (false);
		gp_3.SetActive (false);
	}

	public void show_all_game_play_buttons(){
		gp_1.SetActive (true);
		gp_2.SetActive (true);
		gp_3.SetActive (true);
	}

	/// <summary>
	/// The header uses the raw zero-based index, so level 0 reads "Day 0:" before the typed
	/// objective.
	/// </summary>
	void objective_text(string message, Text textfield)
	{
		textfield.text = (null);
		textfield.text = "Day " + selectedLevel_Prefs + ":\n";
		StartCoroutine(StartTextAnimation(message, textfield));
	}

	void smallobjective_text(string message)
	{
		small_dailoug.transform.GetChild (0).GetComponent<Text> ().text = message;
	}



	/// <summary>
	/// Fills the secondary panel's child 0 Text with secObjective[index]. An index outside the
	/// array throws.
	/// </summary>
	void objective_textSec(int index)
	{
		secObjective_dailoug.transform.GetChild (0).GetComponent<Text> ().text = secObjective[index];
	}

 	/// <summary>
 	/// Always shows the panel, even if it is already open, and replaces its text. An unread line is
 	/// lost when a new one arrives.
 	/// </summary>
 	public void openSecondaryObjective(int index){
        
		secObjective_dailoug.SetActive (true);
        objective_textSec(index);

	}

	/// <summary>
	/// Appends one character every 0.08 s after the "Day" header that objective_text set.
	/// </summary>
	IEnumerator StartTextAnimation(string message, Text textfield)
	{
		for (int i = 0;i<message.Length;i++)
		{
			textfield.text += message[i];
			yield return new WaitForSeconds(0.08f);
		}
	}

	/// <summary>
	/// Closes the day objective, enables the TimeScript on this object, shows the gameplay buttons
	/// 2 s later, and runs the per-level setup for levels 0–7. Higher levels get only the buttons
	/// and TimeScript.
	/// </summary>
	public void Ok_dailoug_pressed()
	{
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		objective_dailoug.SetActive (false);
		// TimeScript is enabled only here, so it starts once the player accepts the objective.
		GetComponent<TimeScript> ().enabled = true;
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		StartCoroutine (show_game_play_buttons_on_start (2f));
		
		// Levels 0, 2 and 3 spawn the mother at once. Levels 2 and 3 also place the car, and level
		// 3 shows the dad. The other levels hand spawning to a cutscene coroutine.
		if (selectedLevel_Prefs == 0) {
			Tutorial_hint.SetActive (true);
			loadThirdPersonControls();
			thirdPersonPlayer_Mother.SetActive(true);
 			thirdPersonPlayerCam.SetActive(true);
			thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
			thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
		}
		if (selectedLevel_Prefs == 1) {
            StartCoroutine(delayedCutscene5());
		}
		if (selectedLevel_Prefs == 2) {
		    loadThirdPersonControls();
 			thirdPersonPlayer_Mother.SetActive(true);
 			thirdPersonPlayerCam.SetActive(true);
			thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
			thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
			playerCar.SetActive (true);
			playerCar.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
			playerCar.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
			
	
		}
		
		if (selectedLevel_Prefs == 3) {
		      
		    loadThirdPersonControls();
 			thirdPersonPlayer_Mother.SetActive(true);
 			thirdPersonPlayerCam.SetActive(true);
			thirdPersonPlayer_Mother.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(1).position;
			thirdPersonPlayer_Mother.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(1).rotation;
			playerCar.SetActive (true);
			playerCar.transform.position = totalLevels[selectedLevel_Prefs].transform.GetChild(0).position;
			playerCar.transform.rotation = totalLevels[selectedLevel_Prefs].transform.GetChild(0).rotation;
			Legacy_dad.SetActive(true);
			
		}
		
		// The animator is swapped while the cutscene is still playing. The cutscene later enables
		// the mother with this controller already set.
		if (selectedLevel_Prefs == 4) {

            StartCoroutine(delayedCutscene1());
            thirdPersonPlayer_Mother.GetComponent<Animator>().runtimeAnimatorController = Animator_pickup;
		}
		
		if (selectedLevel_Prefs == 5) {

            StartCoroutine(delayedCutscene2());

		}
		
		if (selectedLevel_Prefs == 6) {

            StartCoroutine(delayedCutscene8());

		}
		
		
		if (selectedLevel_Prefs == 7) {

            StartCoroutine(Birthday());
            
		}
		

	}

	/// <summary>
	/// Closes the secondary objective panel only. It does not change levelTasks or the controls.
	/// </summary>
	public void Ok_dailoug_pressedSec()
	{
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		secObjective_dailoug.SetActive (false);
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		
	}

	/// <summary>
	/// Uses scaled time, so a pause during the delay also delays the buttons.
	/// </summary>
	IEnumerator show_game_play_buttons_on_start(float delay_time){
		yield return new WaitForSeconds (delay_time);
		show_all_game_play_buttons ();
	}





	


	/// <summary>
	/// Stops gameplay audio, hides the buttons, opens the pause panel at once and near-freezes time
	/// after 0.5 s.
	/// </summary>
	public void pause_game_play()
	{
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Stop ();
		}
		hide_all_game_play_buttons ();
		// The assignment keeps a handle to this run so resume_game_play can cancel it.
		StartCoroutine (pauseTimeScaler = delayedTimeScaler_Pause());
		pause_dailoug.SetActive (true);
	}

	/// <summary>
	/// Slows time instead of stopping it, then requests interstitial 3. The 0.5 s wait runs at
	/// normal speed before the slowdown.
	/// </summary>
	IEnumerator delayedTimeScaler_Pause(){
		yield return new WaitForSeconds (.5f);
		Time.timeScale = 0.0000001f;
		Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
 		ConsoliPELDERIXUtills.showAd(3);
	}

	/// <summary>
	/// Restarts gameplay audio, brings back the buttons and panels, and restores normal time.
	/// </summary>
	public void resume_game_play()
	{
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.gp_Sound_Resume ();
		}
		// All three button groups come back only when the third-person camera is not active in the
		// hierarchy. Otherwise just gp_1 returns, through the next line.
		if (!thirdPersonPlayerCam.activeInHierarchy)
		{
		show_all_game_play_buttons ();
			gp_1.SetActive (true);
		}

		gp_1.SetActive (true);
		// Restores normal time after the near-zero pause scale; a pause still waiting its half second
		// is dropped.
		StopCoroutine (pauseTimeScaler);
		Time.timeScale = 1f;
		pause_dailoug.SetActive (false);
	}

	/// <summary>
	/// Reloads the current scene, so Awake runs again with the same saved level index and
	/// levelTasks starts from 0.
	/// </summary>
	public void restart_game_play()
	{
		// The joystick stop flag is cleared first so a pause or activity state does not carry into
		// the reloaded scene.
		thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick> ().stopMovement = false;
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
 		}
		// Time scale is global, so it must be back to 1 before the load or the new scene would
		// start frozen.
		Time.timeScale = 1f;
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
	}

	/// <summary>
	/// Same reset as restart_game_play, but it loads build index 1 instead of the current scene.
	/// </summary>
	public void home(){
		thirdPersonControl.transform.GetChild(1).GetChild(2).GetComponent<InvectorJoystick> ().stopMovement = false;
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
 		}
		Time.timeScale = 1f;
		SceneManager.LoadScene (1);
	}

	/// <summary>
	/// Closes the rating prompt and shows the completion panel in its place.
	/// </summary>
	public void not_now_rate()
	{
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
		}
		rate_us_dialoug.SetActive (false);
		level_complete.SetActive (true);
	}
	
	/// <summary>
	/// Runs at most once per scene, and never after completion, because both outcomes share
	/// level_complete_or_fail_event.
	/// </summary>
	public void level_fail_dailoug()
	{
		if (!level_complete_or_fail_event) {
			CustomAnalytics.logLevelFailed ("User Failed LevelNo : ", selectedLevel_Prefs.ToString ());

			level_complete_or_fail_event = true;
			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.gp_Sound_Stop ();
				SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
  			}
			Handheld.Vibrate();
   			level_fail.SetActive (true);
          	// Hiding the level root hides everything placed under it while the fail panel is
          	// shown.
          	totalLevels[selectedLevel_Prefs].SetActive(false);
			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.gameObject.GetComponent<AudioListener> ().enabled = false;
 			}
			// After 1 s the time scale drops to near zero and the one-time ad request is made.
			StartCoroutine (delayedTimeScaler_CompleteFail());
		}
	}

    /// <summary>
    /// Starts completion after `delay` seconds. The shared flag is checked only after the wait, so
    /// a failure during the delay wins.
    /// </summary>
    public void level_complete_dailoug(float delay)
    {
        StartCoroutine(CompleteLevel(delay));

    }
    
    /// <summary>
    /// Marks the outcome, unlocks the next level when appropriate, plays the completion feedback,
    /// hides the level and schedules the freeze and ad.
    /// </summary>
    IEnumerator CompleteLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
			CustomAnalytics.logLevelCompleted ("User Completed LevelNo : ", selectedLevel_Prefs.ToString ());
			// Unlocking happens only when playing the highest unlocked level. For example,
			// selected 2 with unlocked 2 sets unlocked to 3, while replaying level 1 with unlocked
			// 3 leaves it unchanged.
			if (PlayerPrefs.GetInt ("Selected_level", 0) == PlayerPrefs.GetInt ("unlockLevel", 0)) {
				PlayerPrefs.SetInt ("unlockLevel", PlayerPrefs.GetInt ("unlockLevel", 0) + 1);
				unlockedLevel_Prefs = PlayerPrefs.GetInt ("unlockLevel", 0);
			}
			Handheld.Vibrate();
			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.gp_Sound_Stop ();
				SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
 			}
          	rate_us_dialoug.SetActive(false);
          	level_complete.SetActive(true);
			if (SoundManager_Script._instance != null) {
				SoundManager_Script._instance.gameObject.GetComponent<AudioListener> ().enabled = false;
 			}
			totalLevels[selectedLevel_Prefs].SetActive(false);
			StartCoroutine (delayedTimeScaler_CompleteFail());
  		}
			StopCoroutine(CompleteLevel(delay));    }

	/// <summary>
	/// Waits 1 s of scaled time so the result sound and panel can start, then near-freezes time and
	/// calls showAds.
	/// </summary>
	IEnumerator delayedTimeScaler_CompleteFail(){
		yield return new WaitForSeconds (1f);
		Time.timeScale = 0.0000001f;
		showAds ();
	}

	/// <summary>
	/// Ends the intro early from any step and goes to the loading screen. countOfIntroMsg keeps the
	/// step it had reached.
	/// </summary>
	public void skipButton_Click(){
		IntroductionDialog.SetActive(false);
		tutorial.SetActive(false);
		StartCoroutine (loadScreenDisplay ());
	}

	/// <summary>
	/// Moves to the next level by raising the saved index and reloading this scene, which Awake
	/// reads again. From the last level it returns to scene 1 and marks that the player came from
	/// gameplay.
	/// </summary>
	public void next_button_pressed()
	{
		if(SoundManager_Script._instance != null){
			SoundManager_Script._instance.buttonClickSound ();
 		}
		if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
			SoundManager_Script._instance.Stop_levelFail_Or_CompleteSound ();
 		}

		// With 8 levels, indices 0–6 go on to the next level and index 7 takes the else branch.
		if (selectedLevel_Prefs < totalLevels.Length - 1) {
			PlayerPrefs.SetInt ("Selected_level", PlayerPrefs.GetInt ("Selected_level", 0) + 1);
			selectedLevel_Prefs = PlayerPrefs.GetInt ("Selected_level", 0) + 1;
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		} else {
			PlayerPrefs.SetString ("Coming_From_GP", "Yes");
			PlayerPrefs.SetInt ("ChartBoastPart", 0);
			SceneManager.LoadScene (1);
		}
	}
	
	/// <summary>
	/// Called by the accelerator input. The value is written to hub.Vertical through a coroutine
	/// that finishes after one frame.
	/// </summary>
	public void Accelerate(float val){
		StartCoroutine (AccelerationDown(val));

	}
	
	/// <summary>
	/// Forward input is scaled down and reverse passes through unchanged. For example, 1 becomes
	/// about 0.899 while -1 stays -1.
	/// </summary>
	IEnumerator AccelerationDown (float val){
		if (val > 0) {
			hub.Vertical = val/1.112f;
		} else {
			hub.Vertical = val;
		}
		yield return null;
	}
	
	/// <summary>
	/// Forwards the brake state to the rear brake and keeps a copy in brakePressed.
	/// </summary>
	public void Brake(bool val){
		hub.rearBrakeOn = val;
		brakePressed = val;
	}
	
	/// <summary>
	/// Writes the steering input straight into hub.Horizontal with no scaling.
	/// </summary>
	public void Steer(float val) {
		hub.Horizontal = val;
	}
	
	public void DoAFlip360(){
		StartCoroutine (CheckFlip360Finish());
	}
	
	public void DoAFlip180(){
		StartCoroutine (CheckFlip180Finish());
	}
	
	/// <summary>
	/// Hides the bunny-hop button for the length of the stunt so it cannot be started again.
	/// CheckBunnyHopFinish shows it again.
	/// </summary>
	public void DoABunnyHop(){
		stunts.BunnyHop.SetActive (false);
		StartCoroutine (CheckBunnyHopFinish());
	}
	
	/// <summary>
	/// Waits 0.1 s before polling hub.inStunt, then checks once per frame until it is false. After
	/// a further 0.5 s, the hop counts only if hub.crashed is false.
	/// </summary>
	IEnumerator CheckBunnyHopFinish(){
		yield return new WaitForSeconds (0.1f);
		while (hub.inStunt)
			yield return null;

		yield return new WaitForSeconds (0.5f);
		if (!hub.crashed) {
			BunnyHopCount++;
		}

		stunts.BunnyHop.SetActive (true);
	}
	
	/// <summary>
	/// Same timing as the bunny-hop check. The flip buttons are not hidden, so overlapping presses
	/// start checks that run side by side and can each add to the count.
	/// </summary>
	IEnumerator CheckFlip360Finish(){
		yield return new WaitForSeconds (0.1f);
		while (hub.inStunt)
			yield return null;
		
		yield return new WaitForSeconds (0.5f);
		if (!hub.crashed) {
			Flip360Count++;
		}
	}
	
	IEnumerator CheckFlip180Finish(){
		yield return new WaitForSeconds (0.1f);
		while (hub.inStunt)
			yield return null;
		
		yield return new WaitForSeconds (0.5f);
		if (!hub.crashed) {
			Flip180Count++;
		}
	}

	/// <summary>
	/// Requests interstitial 2 the first time it runs in a scene. Later calls in the same scene do
	/// nothing.
	/// </summary>
	void showAds(){
		
		
		if (!displayAdsOnce) {
			displayAdsOnce = true;
			
		
		PlayerPrefs.SetInt ("ChartBoastPart", 1);
		
		Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
 		ConsoliPELDERIXUtills.showAd(2);
		
		}
		
			}
	
}
