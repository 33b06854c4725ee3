/*
 * Builds the two scenes in code. Register makes the two gameplay materials once and maps build
 * index 1 to Menu and 2 to Gameplay; Engine calls the matching builder when a queued load runs,
 * holding back Awake and OnEnable until the whole scene exists. Each builder creates objects
 * through Make and Add, sets the scripts' public fields to them and to named placeholder assets,
 * and ends with Fill, which gives every GameObject field still empty a plain object. Parts and
 * Dialog lay out children in the fixed order the scripts index into.
 */
using System;
using System.Linq;
using System.Reflection;
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Object = UnityEngine.Object;

/// <summary>
/// The two scenes as the engine loads them, built in code: scene 1 the menu, scene 2 the gameplay.
/// They hold every object and field the scripts reach, in the child order the scripts read. Art,
/// clips and texts are placeholders named after their role.
/// </summary>
public static class Scenes
{
    // Assets live outside the scenes, so the outfit chosen in the menu is the one gameplay wears.
    static Material topGameplay, bottomGameplay;

    public static void Register()
    {
        // Made once here rather than inside Menu, so every load of the menu hands Dress_selection
        // the same two material instances.
        topGameplay = Asset<Material>("top (gameplay)");
        bottomGameplay = Asset<Material>("bottom (gameplay)");
        // The builders run inside the frame after a LoadScene for that index; registering an index
        // again replaces its builder.
        Engine.AddScene(1, Menu);
        Engine.AddScene(2, Gameplay);
    }

    static void Menu()
    {
        // Created inactive, so its Awake, which sets ConsoliAds.Instance, waits until something
        // switches the object on.
        ConsoliAds ads = Add<ConsoliAds>("ConsoliAds", null, false);
        ads.rateUsURL = "https://store.example/rate-us";
        ads.moreFunURL = "https://store.example/more-apps";

        Menus_Script_Handler menu = Add<Menus_Script_Handler>("Menus_Script_Handler");
        PELDERIXInAppPurchases store = menu.gameObject.AddComponent<PELDERIXInAppPurchases>();
        // The order of the IDs fixes which product is SKUS[0], SKUS[1] and SKUS[2].
        store.SKUS = new[] { "remove_ads", "unlock_all_levels", "unlock_all_dresses" }
            .Select(id => new PELDERIXInAppPurchases.InAppItem { ID = id }).ToArray();
        menu.pelderixInApp = store;
        menu.ConsoliAdsobject = ads.gameObject;
        menu.vitalStore = true;
        // Texts numbers from 0 and Assets from 1: links run from store-0 to store-4, images from
        // privacy image 1 to privacy image 5.
        menu.privacyLinks = Texts("https://privacy.example/store-", 5);
        menu.privacyImages = Assets<Sprite>("privacy image", 5);
        menu.fb_Link = "https://facebook.example/page";
        menu.youTube_Link = "https://youtube.example/channel";
        menu.twitterLink = "https://twitter.example/page";
        menu.gPlus_Link = "https://plus.example/page";

        GameObject canvas = Make("Canvas");
        menu.main_menu_screen = Make("main_menu_screen", canvas);
        menu.privacyButton = Add<Image>("privacyButton", menu.main_menu_screen).gameObject;
        menu.loadingScreenObject = Make("loadingScreenObject", canvas, false);
        menu.loading_Slider = Add<Image>("loading_Slider", menu.loadingScreenObject).gameObject;
        menu.loading_Slider.GetComponent<Image>().fillAmount = 0;

        menu.level_selection = Make("level_selection", canvas, false);
        menu.levelParent = Make("levelParent", menu.level_selection);
        // Eight cards, level 1 to level 8, become children 0 to 7 of levelParent; each starts not
        // interactable, with a lock child.
        for (int i = 1; i <= 8; i++)
        {
            Button card = Add<Button>("level " + i, menu.levelParent);
            card.interactable = false;
            Make("lock", card.gameObject);
        }
        menu.unlockAllButton = Make("unlockAllButton", menu.level_selection);
        menu.rewardedAdsButton = Make("rewardedAdsButton", menu.level_selection);

        menu.aboutUs_Dialoug = Make("aboutUs_Dialoug", canvas, false);
        menu.aboutUsDialoug_InteractiveButtons = new[] { "facebook", "youtube", "twitter", "google plus" }
            .Select(name => Make(name, menu.aboutUs_Dialoug)).ToArray();

        menu.settings_Dialoug = Make("settings_Dialoug", canvas, false);
        menu.lowButton = Add<Image>("lowButton", menu.settings_Dialoug);
        menu.mediumButton = Add<Image>("mediumButton", menu.settings_Dialoug);
        menu.highButton = Add<Image>("highButton", menu.settings_Dialoug);
        menu.lowButton_ON = Asset<Sprite>("low on");
        menu.mediumButton_ON = Asset<Sprite>("medium on");
        menu.highButton_ON = Asset<Sprite>("high on");
        menu.lowButton_OFF = Asset<Sprite>("low off");
        menu.mediumButton_OFF = Asset<Sprite>("medium off");
        menu.highButton_OFF = Asset<Sprite>("high off");
        // These sliders are not handed to the sound manager here.
        menu.volumeSilder_ref = Add<Slider>("volumeSlider", menu.settings_Dialoug);
        menu.musicSilder_ref = Add<Slider>("musicSlider", menu.settings_Dialoug);

        Dress_selection dress = Add<Dress_selection>("Dress_selection", canvas, false);
        menu.Dress_selection = dress.gameObject;
        dress.pelderixInApp = store;
        dress.Tops = Assets<Texture>("top", 4);
        dress.bottoms = Assets<Texture>("bottom", 4);
        dress.Default_text = Asset<Texture>("default outfit");
        dress.Dummy_Top = Asset<Material>("top (preview)");
        dress.Dummy_bottom = Asset<Material>("bottom (preview)");
        dress.Top_GP = topGameplay;
        dress.Bottom_GP = bottomGameplay;
        // Indices 0 to 3 give top lock 1 to 4 and 4 to 7 give bottom lock 1 to 4; for i = 5, 5 % 4
        // + 1 = 2 gives bottom lock 2.
        dress.All_locks = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            dress.All_locks[i] = Make((i < 4 ? "top lock " : "bottom lock ") + (i % 4 + 1), dress.gameObject);
        }
        // Run after every field above is set, so only GameObject fields still null get
        // placeholders; of those, only Unlock_all_dresses is active.
        Fill(dress, dress.gameObject, "Unlock_all_dresses");
        // The menu's remaining GameObject fields go under main_menu_screen, with the four named
        // ones active.
        Fill(menu, menu.main_menu_screen, "PlayButton", "RemoveAdsButton", "restore", "aboutUsButton");
    }

    static void Gameplay()
    {
        Gameplay_Script_Handler gameplay = Add<Gameplay_Script_Handler>("Gameplay_Script_Handler");
        // Disabled, so the engine calls neither Start nor Update on it until something enables it.
        gameplay.gameObject.AddComponent<TimeScript>().enabled = false;
        // Texts appends the index with no space: objective of level 0 to 7, task step 0 to task
        // step 43, intro message 0 to 3.
        gameplay.objectiveText = Texts("objective of level ", 8);
        gameplay.secObjective = Texts("task step ", 44);
        gameplay.TutorialText = Texts("intro message ", 4);

        // A level's children: car spawn, player spawn, and the complete trigger last.
        gameplay.All_Game_Objects = Make("All_Game_Objects", null, false);
        gameplay.totalLevels_Parent = Make("totalLevels_Parent", gameplay.All_Game_Objects);
        // Level i sits at x = 100 * i; for level 3 the car spawn is at (300, 0, 0), the player
        // spawn at (300, 0, 10), and the inactive trigger is child 2.
        for (int i = 0; i < 8; i++)
        {
            GameObject level = Make("level " + i, gameplay.totalLevels_Parent, false);
            Make("car spawn", level).transform.position = new Vector3(100 * i, 0, 0);
            Make("player spawn", level).transform.position = new Vector3(100 * i, 0, 10);
            Make("complete trigger", level, false);
        }

        GameObject canvas = Make("Canvas");
        // Titled dialogs get title as child 0 and body as child 1, with the Text as body's child
        // 0; untitled ones hold the Text directly as child 0.
        gameplay.objective_dailoug = Dialog("objective_dailoug", canvas, false, true);
        gameplay.IntroductionDialog = Dialog("IntroductionDialog", canvas, false, true);
        gameplay.small_dailoug = Dialog("small_dailoug", canvas, true, false);
        gameplay.secObjective_dailoug = Dialog("secObjective_dailoug", canvas, false, false);
        // Made after Dialog, so the button is child 2 of the introduction dialog and
        // charactersImages child 3.
        gameplay.IntroductionDialogOkBtn = Make("IntroductionDialogOkBtn", gameplay.IntroductionDialog, false);
        gameplay.charactersImages = Parts("charactersImages", gameplay.IntroductionDialog, true, 4);
        gameplay.tutorial = Parts("tutorial", canvas, true, 4);
        gameplay.Cutscene2 = Parts("Cutscene2", null, false, 1);
        gameplay.cutscene5 = Parts("cutscene5", null, false, 1);
        gameplay.Cutscene8 = Parts("Cutscene8", null, false, 1);
        gameplay.birthday_cutscene = Parts("birthday_cutscene", null, false, 2);

        // The walking controls' joystick sits at child 1, child 2.
        gameplay.thirdPersonControl = Make("thirdPersonControl", canvas, false);
        Make("touch area", gameplay.thirdPersonControl);
        // touch area is child 0 and buttons child 1; the joystick is added after the two parts
        // Parts creates, which makes it child 2 of buttons.
        Add<InvectorJoystick>("joystick", Parts("buttons", gameplay.thirdPersonControl, true, 2));

        gameplay.thirdPersonPlayer_Mother = Add<Animator>("thirdPersonPlayer_Mother", null, false).gameObject;
        gameplay.thirdPersonPlayer_father = Make("thirdPersonPlayer_father", null, false);
        gameplay.thirdPersonPlayer_father.transform.position = new Vector3(5, 0, 5);
        gameplay.playerCar = Add<RCC_CarControllerV3>("playerCar", null, false).gameObject;
        gameplay.playerCar.AddComponent<Rigidbody>();
        gameplay.playerCarEnter = Make("playerCarEnter", null, false);
        gameplay.playerCarEnter.transform.position = new Vector3(20, 0, 40);
        gameplay.fadeToBlack = Add<Animator>("fadeToBlack", canvas, false).gameObject;
        gameplay.Door = new GameObject[2];
        // Both doors stay active, each with its Animator disabled and a BoxCollider.
        for (int i = 0; i < 2; i++)
        {
            Animator door = Add<Animator>("door " + i);
            door.enabled = false;
            door.gameObject.AddComponent<BoxCollider>();
            gameplay.Door[i] = door.gameObject;
        }
        gameplay.sprayWater = Add<AudioSource>("sprayWater", canvas).gameObject;
        gameplay.vaccumbutton = Add<AudioSource>("vaccumbutton", canvas).gameObject;
        gameplay.Guitar_button = Add<AudioSource>("Guitar_button", canvas).gameObject;
        gameplay.Water = new[] { Make("water 0"), Make("water 1") };
        gameplay.Water[0].transform.position = new Vector3(10, 2, 30);
        gameplay.Water[1].transform.position = new Vector3(-20, 0, 5);
        gameplay.taskslider = Add<Slider>("taskslider", canvas, false);
        gameplay.fireSlider = Add<Slider>("fireSlider", canvas, false);
        // The Bike field and the hub component share one object.
        gameplay.hub = Add<controlHub>("Bike", null, false);
        gameplay.Bike = gameplay.hub.gameObject;
        gameplay.StuntsButtons = Make("StuntsButtons", canvas);
        gameplay.stunts = new Gameplay_Script_Handler.Stunts
        {
            Flip360 = Make("Flip360", gameplay.StuntsButtons),
            Flip180 = Make("Flip180", gameplay.StuntsButtons),
            BunnyHop = Make("BunnyHop", gameplay.StuntsButtons)
        };
        gameplay.civilClothes_tex = Asset<Texture>("civil clothes");
        gameplay.firefighterClothes_tex = Asset<Texture>("firefighter clothes");
        gameplay.pantsMaterial = Asset<Material>("pants");
        gameplay.Animator_pickup = Asset<RuntimeAnimatorController>("pickup animator");
        gameplay.Animator_Default = Asset<RuntimeAnimatorController>("default animator");
        // Run last, so the handler's other GameObject fields become placeholders under the canvas,
        // with only Touchpad and DoorOpenBtn active.
        Fill(gameplay, canvas, "Touchpad", "DoorOpenBtn");

        EyeScanner_Handler scanner = Add<EyeScanner_Handler>("EyeScanner_Handler", canvas);
        scanner.accessType = Add<Image>("accessType", scanner.gameObject, false).gameObject;
        scanner.accessGranted = Asset<Sprite>("access granted");
        scanner.accessDenied = Asset<Sprite>("access denied");
        scanner.randomAccessUpperLimit = 0;
        scanner.randmoAccessLowerLimit = 5;
        Fill(scanner, scanner.gameObject, "scannerButton");

        FollowTarget follower = Add<FollowTarget>("follower");
        follower.gameObject.AddComponent<Animation>();
        // The follower targets the mother's transform although her object starts inactive.
        follower.target = gameplay.thirdPersonPlayer_Mother.transform;
        follower.boy = true;
    }

    /// <summary>
    /// A bare in-memory instance named after its role; public because Program makes the sound
    /// manager's clips with it.
    /// </summary>
    public static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static T[] Assets<T>(string name, int count) where T : Object, new()
    {
        // Numbered from 1 with a space: Assets<Texture>("top", 4) gives top 1 to top 4.
        return Enumerable.Range(1, count).Select(i => Asset<T>(name + " " + i)).ToArray();
    }

    static string[] Texts(string role, int count)
    {
        return Enumerable.Range(0, count).Select(i => role + i).ToArray();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // SetParent appends the child last, so children keep creation order, which the child
            // indices in this class rely on.
            go.transform.SetParent(parent.transform);
        }
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // An object with the given number of inactive children, shown one at a time by the scripts.
    static GameObject Parts(string name, GameObject parent, bool active, int count)
    {
        GameObject go = Make(name, parent, active);
        for (int i = 0; i < count; i++)
        {
            // Parts are named after their parent: tutorial gives tutorial part 0 to tutorial part
            // 3.
            Make(name + " part " + i, go, false);
        }
        return go;
    }

    // A dialog whose Text is child 0, or child 0 of child 1 when it has a title first.
    static GameObject Dialog(string name, GameObject parent, bool active, bool titled)
    {
        GameObject dialog = Make(name, parent, active);
        GameObject holder = dialog;
        if (titled)
        {
            Make("title", dialog);
            holder = Make("body", dialog);
        }
        Add<Text>("text", holder);
        return dialog;
    }

    // Every GameObject field still unset gets a plain object named after it, inactive unless named.
    static void Fill(MonoBehaviour script, GameObject parent, params string[] active)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            // Only public fields of exactly GameObject type that are still null are filled;
            // arrays, other types and fields set earlier are left alone.
            if (field.FieldType == typeof(GameObject) && field.GetValue(script) == null)
            {
                // A name in active that matches no field is ignored; a field not listed gets an
                // inactive object.
                field.SetValue(script, Make(field.Name, parent, Array.IndexOf(active, field.Name) >= 0));
            }
        }
    }
}
