/*
 * Drives the gameplay scene as a player would: Play loads a level (Level, or Started for a level
 * already past its objective) and finds objects, the tests call the handler's button methods, and
 * Engine advances frames, seconds and key presses. Each test then checks which objects are active,
 * the typed texts, the PlayerPrefs values, Time.timeScale and the lines logged to Play.Output.
 * Vector3 assertions use the stub's tolerant equality. Quaternion has no Equals of its own, so
 * rotations must match field by field exactly.
 */
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Typed dialog text sits on the first child of the dialog's second child.
    /// </summary>
    static Text TextOf(GameObject dialog)
    {
        return Play.Child(Play.Child(dialog, 1), 0).GetComponent<Text>();
    }

    [Fact]
    public void LaterRunsStartTheSavedLevelWithLoadingThenTheTypedObjective()
    {
        // Level 3 is the fourth of the eight spawn groups under totalLevels_Parent, and only that
        // group is active.
        Gameplay_Script_Handler gameplay = Play.Level(3);
        for (int level = 0; level < 8; level++)
        {
            Assert.Equal(level == 3, Play.Child(gameplay.totalLevels_Parent, level).activeSelf);
        }
        Assert.Same(SoundManager_Script._instance.gpSound, SoundManager_Script._instance.musicSource.clip);
        Assert.Contains("banner hidden", Play.Output);
        Assert.Contains("level started: User started playing : 3", Play.Output);
        Assert.True(gameplay.loadingScreenObject.activeSelf);
        Assert.False(gameplay.tutorial.activeSelf);
        // The loading screen holds for about 2.5 seconds before the objective dialog appears. The
        // next 2 seconds let the text finish typing.
        Engine.Run(2.5f);
        Assert.False(gameplay.loadingScreenObject.activeSelf);
        Assert.True(gameplay.objective_dailoug.activeSelf);
        Engine.Run(2);
        Assert.Equal("Day 3:\nobjective of level 3", TextOf(gameplay.objective_dailoug).text);
    }

    [Fact]
    public void TheFirstRunTypesFourIntroMessagesOneByOneOrSkipsThem()
    {
        // The true argument starts a first run, which shows the tutorial's four messages instead
        // of the loading screen.
        Gameplay_Script_Handler gameplay = Play.Level(0, true);
        for (int message = 0; message < 4; message++)
        {
            Assert.True(Play.Child(gameplay.tutorial, message).activeSelf);
            // Each message waits 4.5 seconds before the intro dialog opens with its OK button
            // hidden. One more second finishes the typing.
            Engine.Run(4.5f);
            Assert.True(gameplay.IntroductionDialog.activeSelf);
            Assert.False(gameplay.IntroductionDialogOkBtn.activeSelf);
            Engine.Run(1);
            Assert.Equal("intro message " + message, TextOf(gameplay.IntroductionDialog).text);
            gameplay.OkBtnPressedOfTutorial();
        }
        Assert.False(gameplay.tutorial.activeSelf);
        Assert.True(gameplay.loadingScreenObject.activeSelf);

        // A second first run checks the skip path: skipping after the first wait closes both
        // dialogs, goes to loading and saves Game_started as 1.
        gameplay = Play.Level(0, true);
        Engine.Run(4.5f);
        gameplay.skipButton_Click();
        Assert.False(gameplay.IntroductionDialog.activeSelf || gameplay.tutorial.activeSelf);
        Assert.True(gameplay.loadingScreenObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Game_started"));
    }

    [Fact]
    public void ObjectiveOkStartsEachLevelAtItsOwnSpawnPoints()
    {
        for (int level = 0; level < 8; level++)
        {
            Gameplay_Script_Handler gameplay = Play.Started(level);
            Assert.True(gameplay.GetComponent<TimeScript>().enabled);
            Assert.False(gameplay.objective_dailoug.activeSelf || gameplay.gp_1.activeSelf);
            // Nine seconds are run so the level is fully set up before positions are compared.
            Engine.Run(9);
            Transform spawns = Play.Child(gameplay.totalLevels_Parent, level).transform;
            // In each spawn group, child 1 is where the mother starts and child 0 is where the car
            // starts.
            Assert.Equal(spawns.GetChild(1).position, gameplay.thirdPersonPlayer_Mother.transform.position);
            Assert.True(gameplay.thirdPersonPlayer_Mother.activeSelf && gameplay.thirdPersonControl.activeSelf && gameplay.gp_3.activeSelf);
            // Only levels 2, 3 and 6 use the car, so child 0 is compared only for them; the !car
            // guard skips the check elsewhere.
            bool car = level == 2 || level == 3 || level == 6;
            Assert.Equal(car, gameplay.playerCar.activeSelf);
            Assert.True(!car || spawns.GetChild(0).position == gameplay.playerCar.transform.position);
            Assert.Equal(level == 4 || level == 6, gameplay.thirdPersonPlayer_Mother.GetComponent<Animator>().runtimeAnimatorController == gameplay.Animator_pickup);
            Assert.Equal(level == 3, gameplay.Legacy_dad.activeSelf);
            Assert.Equal(level == 0, gameplay.Tutorial_hint.activeSelf);
        }
    }

    [Fact]
    public void TaskStepsPromptInOrderAndTheVehicleTaskEndsWithTheHospitalVisit()
    {
        Gameplay_Script_Handler gameplay = Play.Started(3);
        Text prompt = Play.Child(gameplay.secObjective_dailoug, 0).GetComponent<Text>();
        // firstPrompts[t] is the first step text of task t, e.g. task 3 starts at "task step 38".
        // levelTasks is reset to 0 before each call so every task begins at its first step, and
        // each call advances it to 1.
        int[] firstPrompts = { 39, 6, 18, 38, 0, 11, 23, 28 };
        for (int task = 0; task < 8; task++)
        {
            gameplay.levelTasks = 0;
            gameplay.taskHandler(task);
            Assert.Equal("task step " + firstPrompts[task], prompt.text);
            Assert.Equal(1, gameplay.levelTasks);
        }
        Assert.True(gameplay.crying.activeSelf);
        gameplay.Ok_dailoug_pressedSec();
        Assert.False(gameplay.secObjective_dailoug.activeSelf);

        // levelTasks is not reset here, so the vehicle task continues from the 1 left by the
        // loop's last call. The car controls and vehicle camera are switched on as if the player
        // were driving.
        gameplay.loadCarControls();
        gameplay.vehicleCam.SetActive(true);
        gameplay.taskHandler(3);
        gameplay.taskHandler(3);
        gameplay.taskHandler(3);
        // The third step parks the car, making it kinematic and uncontrollable, and puts both
        // parents at playerCarEnter with the walking camera and controls back.
        Assert.Equal("task step 14", prompt.text);
        Assert.False(gameplay.playerCar.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(gameplay.playerCar.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(gameplay.playerCarEnter.transform.position, gameplay.thirdPersonPlayer_Mother.transform.position);
        Assert.Equal(gameplay.playerCarEnter.transform.position, gameplay.Legacy_dad.transform.position);
        Assert.False(gameplay.vehicleCam.activeSelf || gameplay.vehicleControls.activeSelf);
        Assert.True(gameplay.thirdPersonPlayerCam.activeSelf && gameplay.thirdPersonControl.activeSelf);
        gameplay.taskHandler(3);
        Assert.True(gameplay.Visit_doctor.activeSelf);
        gameplay.taskHandler(3);
        Assert.True(gameplay.Congratulation_dialoge.activeSelf);
        Assert.False(gameplay.thirdPersonPlayer_Mother.activeSelf || gameplay.playerCar.activeSelf);
        // The congratulation dialog gives way to the level-complete screen after about 4 seconds.
        Engine.Run(4.1f);
        Assert.False(gameplay.Congratulation_dialoge.activeSelf);
        Assert.True(gameplay.level_complete.activeSelf);
    }

    [Fact]
    public void PauseFreezesTimeAfterHalfASecondAndResumeRestoresIt()
    {
        Gameplay_Script_Handler gameplay = Play.Started(0);
        // The 2.1 seconds let the level settle before pausing.
        Engine.Run(2.1f);
        gameplay.pause_game_play();
        Assert.True(gameplay.pause_dailoug.activeSelf);
        Assert.False(gameplay.gp_1.activeSelf || gameplay.gp_3.activeSelf);
        Assert.False(SoundManager_Script._instance.musicSource.isPlaying);
        // Time is frozen only half a second after the pause, and the interstitial is logged then.
        Engine.Run(0.5f);
        Assert.True(Time.timeScale < 0.001f);
        Assert.Contains("interstitial shown for scene 3", Play.Output);
        gameplay.resume_game_play();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gameplay.pause_dailoug.activeSelf);
        Assert.True(gameplay.gp_1.activeSelf && SoundManager_Script._instance.musicSource.isPlaying);
        Assert.False(gameplay.gp_3.activeSelf);

        // Resuming within 0.2 seconds cancels the delayed freeze. timeScale is still 1 a second
        // later, and the interstitial count stays at the one from the first pause.
        gameplay.pause_game_play();
        Engine.Run(0.2f);
        gameplay.resume_game_play();
        Engine.Run(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Play.Count("interstitial shown for scene 3"));
    }

    [Fact]
    public void CompletingTheHighestUnlockedLevelUnlocksTheNextAndCountsOnce()
    {
        Gameplay_Script_Handler gameplay = Play.Level(2);
        // Setting unlockLevel to the level being played makes this completion the highest unlocked
        // one, so it rises from 2 to 3.
        PlayerPrefs.SetInt("unlockLevel", 2);
        gameplay.level_complete_dailoug(0);
        Engine.Frame();
        Assert.Equal(3, PlayerPrefs.GetInt("unlockLevel"));
        Assert.True(gameplay.level_complete.activeSelf);
        Assert.False(Play.Child(gameplay.totalLevels_Parent, 2).activeSelf);
        Assert.Same(SoundManager_Script._instance.levelComplete, SoundManager_Script._instance.effectsSource.clip);
        Assert.Contains("Vibrate", Play.Output);
        // Once a result is shown, neither a fail nor a second complete takes effect. The fail
        // screen stays hidden, unlockLevel stays 3, time stays frozen and only one interstitial is
        // logged.
        gameplay.level_fail_dailoug();
        gameplay.level_complete_dailoug(0);
        Engine.Run(1.1f);
        Assert.False(gameplay.level_fail.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("unlockLevel"));
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, Play.Count("interstitial shown for scene 2"));

        gameplay = Play.Level(1);
        gameplay.level_complete_dailoug(0);
        Engine.Frame();
        Assert.Equal(8, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void FailingFirstShowsTheFailScreenAndALaterCompleteCountsNothing()
    {
        Gameplay_Script_Handler gameplay = Play.Level(2);
        // Failing first leaves unlockLevel at 2 even when a complete follows.
        PlayerPrefs.SetInt("unlockLevel", 2);
        gameplay.level_fail_dailoug();
        Assert.True(gameplay.level_fail.activeSelf);
        Assert.False(Play.Child(gameplay.totalLevels_Parent, 2).activeSelf);
        Assert.Same(SoundManager_Script._instance.levelFail, SoundManager_Script._instance.effectsSource.clip);
        gameplay.level_complete_dailoug(0);
        Engine.Run(1.1f);
        Assert.False(gameplay.level_complete.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Equal(1, Play.Count("interstitial shown for scene 2"));
    }

    [Fact]
    public void RestartNextAndHomeLoadTheirScenes()
    {
        Gameplay_Script_Handler gameplay = Play.Level(2);
        // Each scene change takes effect after one frame, and a restart gives a new handler
        // instance for the same level.
        gameplay.restart_game_play();
        Engine.Frame();
        Gameplay_Script_Handler again = Play.Find<Gameplay_Script_Handler>();
        Assert.NotSame(gameplay, again);
        Assert.True(Play.Child(again.totalLevels_Parent, 2).activeSelf);
        // Next saves the following level, 3, as Selected_level and loads it.
        again.next_button_pressed();
        Engine.Frame();
        gameplay = Play.Find<Gameplay_Script_Handler>();
        Assert.Equal(3, PlayerPrefs.GetInt("Selected_level"));
        Assert.True(Play.Child(gameplay.totalLevels_Parent, 3).activeSelf);
        gameplay.home();
        Engine.Frame();
        // Home goes to build index 1, where the main menu screen is shown.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Play.Find<Menus_Script_Handler>().main_menu_screen.activeSelf);
    }

    [Fact]
    public void SprayWaterFacesTheWaterAndVacuumAndGuitarGoOnAndOff()
    {
        Gameplay_Script_Handler gameplay = Play.Started(0);
        Engine.Run(2.1f);
        InvectorJoystick joystick = Play.Find<InvectorJoystick>();
        Transform hose = gameplay.hoseInHand_Person.transform;
        AudioSource spray = gameplay.sprayWater.GetComponent<AudioSource>();
        // The hose appears at the father's position and is turned toward Water[0]. The expected
        // rotation uses the same LookRotation, so the two must match exactly.
        gameplay.sprayWater_ON();
        Engine.Frame();
        Assert.Equal(gameplay.thirdPersonPlayer_father.transform.position, hose.position);
        Assert.Equal(Quaternion.LookRotation(gameplay.Water[0].transform.position - hose.position), hose.rotation);
        Assert.True(gameplay.hoseInHand_Person.activeSelf && spray.isPlaying && gameplay.taskslider.gameObject.activeSelf && joystick.stopMovement);
        Assert.False(gameplay.gp_3.activeSelf);
        gameplay.sprayWater_OFF();
        Assert.False(gameplay.hoseInHand_Person.activeSelf || spray.isPlaying || joystick.stopMovement);

        gameplay.Vaccuum_On();
        Assert.True(gameplay.VaccumMan.activeSelf && gameplay.vaccumbutton.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(gameplay.thirdPersonPlayer_Mother.transform.position, gameplay.VaccumMan.transform.position);
        gameplay.Vaccum_Off();
        Assert.False(gameplay.VaccumMan.activeSelf || gameplay.vaccumbutton.GetComponent<AudioSource>().isPlaying);
        gameplay.Guitar_On();
        Assert.True(gameplay.Guitar_Mom.activeSelf && gameplay.Guitar_button.GetComponent<AudioSource>().isPlaying);
        gameplay.Guitar_Off();
        // Turning the guitar off hides the task slider and sets its value to 0.1. task_slider
        // shows the slider again.
        Assert.False(gameplay.Guitar_Mom.activeSelf || gameplay.taskslider.gameObject.activeSelf);
        Assert.Equal(0.1f, gameplay.taskslider.value);
        gameplay.task_slider();
        Assert.True(gameplay.taskslider.gameObject.activeSelf);

        // On level 7 the hose aims at Water[1] instead of Water[0].
        gameplay = Play.Level(7);
        gameplay.sprayWater_ON();
        Engine.Frame();
        hose = gameplay.hoseInHand_Person.transform;
        Assert.Equal(Quaternion.LookRotation(gameplay.Water[1].transform.position - hose.position), hose.rotation);
    }

    [Fact]
    public void CarAndWalkingControlsSwitchAndTheBikeTakesItsInput()
    {
        Gameplay_Script_Handler gameplay = Play.Started(0);
        InvectorJoystick joystick = Play.Find<InvectorJoystick>();
        // Car controls stop the walking joystick and hide the walking controls. Walking controls
        // undo both.
        gameplay.loadCarControls();
        Assert.True(gameplay.vehicleControls.activeSelf && joystick.stopMovement);
        Assert.False(gameplay.thirdPersonControl.activeSelf);
        gameplay.loadThirdPersonControls();
        Assert.False(gameplay.vehicleControls.activeSelf || joystick.stopMovement);
        Assert.True(gameplay.thirdPersonControl.activeSelf);
        gameplay.hideAllControls();
        gameplay.showAllControls();
        Assert.False(joystick.stopMovement);
        Assert.True(gameplay.gp_3.activeSelf);

        // Forward throttle is divided by 1.112, so 1 gives about 0.899, while reverse passes
        // unchanged, so -1 stays -1.
        gameplay.Accelerate(1f);
        Assert.Equal(1f / 1.112f, gameplay.hub.Vertical);
        gameplay.Accelerate(-1f);
        Assert.Equal(-1f, gameplay.hub.Vertical);
        gameplay.Brake(true);
        gameplay.Steer(0.5f);
        Assert.True(gameplay.hub.rearBrakeOn);
        Assert.Equal(0.5f, gameplay.hub.Horizontal);
    }

    [Fact]
    public void StuntsCountOnlyWhenLandedWithoutACrash()
    {
        Gameplay_Script_Handler gameplay = Play.Level(0);
        // Stunts asked for while inStunt is true are held: after a second neither counts and the
        // bunny hop marker stays hidden.
        gameplay.hub.inStunt = true;
        gameplay.DoAFlip360();
        gameplay.DoABunnyHop();
        Assert.False(gameplay.stunts.BunnyHop.activeSelf);
        Engine.Run(1);
        Assert.Equal(0, gameplay.Flip360Count);
        // Landing (inStunt false) lets both held stunts count once within 0.6 seconds and shows
        // the bunny hop marker.
        gameplay.hub.inStunt = false;
        Engine.Run(0.6f);
        Assert.Equal(1, gameplay.Flip360Count);
        Assert.Equal(1, gameplay.BunnyHopCount);
        Assert.True(gameplay.stunts.BunnyHop.activeSelf);

        // A crash cancels the stunt, so the 180 flip never counts.
        gameplay.hub.crashed = true;
        gameplay.DoAFlip180();
        Engine.Run(0.7f);
        Assert.Equal(0, gameplay.Flip180Count);
    }

    [Fact]
    public void DoorClothesTouchpadTriggerAndRateUs()
    {
        Gameplay_Script_Handler gameplay = Play.Level(2);
        gameplay.DoorOpenBtnPressed();
        // Only the first door's animator is enabled and its collider made a trigger; the second
        // door stays as it was, and the open button hides.
        Assert.True(gameplay.Door[0].GetComponent<Animator>().enabled && gameplay.Door[0].GetComponent<BoxCollider>().isTrigger);
        Assert.False(gameplay.Door[1].GetComponent<Animator>().enabled || gameplay.DoorOpenBtn.activeSelf);
        gameplay.civilClothesHandler();
        Assert.True(gameplay.civilClothes.activeSelf && gameplay.pantsMaterial.mainTexture == gameplay.civilClothes_tex);
        Assert.False(gameplay.fireFighterClothes.activeSelf);
        gameplay.fireFighterClothesHandler();
        Assert.True(gameplay.fireFighterClothes.activeSelf && gameplay.pantsMaterial.mainTexture == gameplay.firefighterClothes_tex);
        Assert.False(gameplay.civilClothes.activeSelf);
        // The touchpad hides for up to 4 seconds after take_touch.
        gameplay.take_touch();
        Assert.False(gameplay.Touchpad.activeSelf);
        Engine.Run(4);
        Assert.True(gameplay.Touchpad.activeSelf);
        gameplay.enableLevelCompleteTrigger();
        // The level-complete trigger is child 2 of the level's spawn group.
        Assert.True(Play.Child(Play.Child(gameplay.totalLevels_Parent, 2), 2).activeSelf);
        gameplay.rateUSButton();
        Assert.Contains("OpenURL " + ConsoliAds.Instance.rateUsURL, Play.Output);
    }

    [Fact]
    public void TheBirthdayLevelFadesToBlackAndBack()
    {
        Gameplay_Script_Handler gameplay = Play.Started(7);
        // Level 7 shows the fade object at the start. Its animator's fadeToBlack bool is set about
        // 2 seconds in, and the object hides about 2 seconds after that.
        Assert.True(gameplay.fadeToBlack.activeSelf);
        Engine.Run(2.1f);
        Assert.True(gameplay.fadeToBlack.GetComponent<Animator>().GetBool("fadeToBlack"));
        Engine.Run(2);
        Assert.False(gameplay.fadeToBlack.activeSelf);
    }

    [Fact]
    public void TestFlagsCompleteOnEscapeOrFail()
    {
        Gameplay_Script_Handler gameplay = Play.Level(1);
        // Escape does nothing while level_complete_test is false. Once the flag is set, Escape
        // shows the complete screen within 1.1 seconds.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1.1f);
        Assert.False(gameplay.level_complete.activeSelf);
        gameplay.level_complete_test = true;
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1.1f);
        Assert.True(gameplay.level_complete.activeSelf);

        gameplay = Play.Level(1);
        // level_fail_test needs no key: one frame is enough to show the fail screen.
        gameplay.level_fail_test = true;
        Engine.Frame();
        Assert.True(gameplay.level_fail.activeSelf);
    }

    [Fact]
    public void EyeScannerDeniesAndOffersTheButtonAgainOrGrantsAndCloses()
    {
        Play.Level(0);
        EyeScanner_Handler scanner = Play.Find<EyeScanner_Handler>();
        Image access = scanner.accessType.GetComponent<Image>();
        // With the upper limit 2 below the lower limit 3 the scan ends denied; with 0 and 1 it
        // ends granted.
        scanner.randomAccessUpperLimit = 2;
        scanner.randmoAccessLowerLimit = 3;
        scanner.startScanner();
        Assert.False(scanner.scannerButton.activeSelf);
        Assert.True(scanner.scanningEye.activeSelf && scanner.scannerBar.activeSelf && scanner.scanBlinker.activeSelf);
        // A scan takes about 6 seconds to show its result. Two seconds later a denial hides the
        // result and offers the button again, while a grant hides the whole scanner.
        Engine.Run(6);
        Assert.Same(scanner.accessDenied, access.sprite);
        Assert.False(scanner.scanningEye.activeSelf || scanner.scanBlinker.activeSelf);
        Engine.Run(2);
        Assert.False(scanner.accessType.activeSelf);
        Assert.True(scanner.scannerButton.activeSelf);

        scanner.randomAccessUpperLimit = 0;
        scanner.randmoAccessLowerLimit = 1;
        scanner.startScanner();
        Engine.Run(6);
        Assert.Same(scanner.accessGranted, access.sprite);
        Assert.True(scanner.gameObject.activeSelf);
        Engine.Run(2);
        Assert.False(scanner.gameObject.activeSelf);
    }

    [Fact]
    public void FollowerKeepsItsOffsetAndWalksIdlesOrPauses()
    {
        Gameplay_Script_Handler gameplay = Play.Level(0);
        FollowTarget follower = Play.Find<FollowTarget>();
        Animation animation = follower.GetComponent<Animation>();
        // Moving the mother to (3, 0, 4) puts the follower at (3, 7.5, 4): it keeps a 7.5 height
        // above her. It plays Walk on the frame it moves and Idle on the next frame, when it
        // stands still.
        gameplay.thirdPersonPlayer_Mother.transform.position = new Vector3(3, 0, 4);
        Engine.Frame();
        Assert.Equal(new Vector3(3, 7.5f, 4), follower.transform.position);
        Assert.True(animation.IsPlaying("Walk"));
        Engine.Frame();
        Assert.True(animation.IsPlaying("Idle"));

        // With boy false, a move plays the "mixamo.com" clip, and the Animation component is
        // disabled on the next still frame instead of playing Idle.
        follower.boy = false;
        gameplay.thirdPersonPlayer_Mother.transform.position = new Vector3(6, 0, 4);
        Engine.Frame();
        Assert.True(animation.enabled && animation.IsPlaying("mixamo.com"));
        Engine.Frame();
        Assert.False(animation.enabled);
    }
}
