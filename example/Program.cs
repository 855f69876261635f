// The start: does Unity's part for one scene of the game's scripts on the stand-in engine. It builds
// the scene with its Inspector fields set, activates it, runs it for the seconds given (12 by
// default) and quits, so the PlayerPrefs are saved. Each part is built under an inactive parent,
// as a scene is loaded, so that Awake and OnEnable run once the fields are set.
using System;
using System.Globalization;
using CnControls;
using TorteTo;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // An argument such as "2.5" is parsed with the invariant culture, so a decimal point works
        // whatever the machine's locale; with no argument the run lasts 12 seconds, and text that
        // is not a number throws before anything is built.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 12f;
        GameObject scene = new GameObject("Scene");
        // Children keep activeSelf true, so the single SetActive(true) below reaches every part
        // except those switched off on their own, as the daily award panel and the dialogues are.
        scene.SetActive(false);
        ConsoliAds.Instance.productName = "Example Game";

        Sound(scene);
        Child(scene, "DataMaster").AddComponent<DataMaster>();
        GameObject dailyAward = Child(scene, "DailyAwardPanel");
        dailyAward.AddComponent<DailyAwardHandler>();
        // Activation skips a child whose own flag is off, so DailyAwardHandler gets no Awake or
        // OnEnable when the scene starts; they run only if the panel itself is activated later.
        dailyAward.SetActive(false);
        GpUiManager ui = Hud(scene);
        Hero(scene);
        Ground(scene);
        GameObject criminals = Child(scene, "Criminals");
        // The enemy's parts were placed while it stood at the origin, and positions are kept
        // relative to the parent, so they move with it: a part built at (0, 1, 0) ends at (10, 1,
        // 10).
        Enemy(criminals).transform.position = new Vector3(10, 0, 10);

        GameObject heist = Child(scene, "Heist");
        HiestHandler heistHandler = heist.AddComponent<HiestHandler>();
        heistHandler.cutSceneCam = Child(heist, "CutSceneCamera");
        heistHandler.dummyCriminals = Child(heist, "DummyCriminals");
        heistHandler.realCriminals = criminals;
        heistHandler.delayTime = 5;

        GameObject crossPromo = Child(ui.gameObject, "CrossPromo");
        crossPromo.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        crossPromo.AddComponent<CustomCrossPromo>().ApplicationPackage = "com.example.herocity";

        // Activation walks the tree in the order the children were added, so SoundManager's Awake
        // sets SoundManager.instance before any later part wakes; calling Sound(scene) further
        // down would change that.
        scene.SetActive(true);
        // With the default frame time of 0.02 s, the default 12 seconds come to round(12 / 0.02) =
        // 600 frames.
        Host.Run(seconds);
        // The sprite test uses Object's bool conversion, which is false for a null or destroyed
        // sprite.
        Console.WriteLine("After " + seconds + " s: loading shown " + ui.dummyLoading.activeSelf + ", cutscene camera shown " + heistHandler.cutSceneCam.activeSelf + ", criminals shown " + criminals.activeSelf + ", cross-promotion icon " + (crossPromo.GetComponent<Image>().sprite ? "shown" : "not shown"));
        // Quit sends OnApplicationQuit to each component that has woken, writes PlayerPrefs to
        // their file and clears the host, so a later run starts with no objects.
        Host.Quit();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        // The new object starts active at the world origin, and SetParent keeps that world
        // position, so each part is placed before its parent is moved, as the enemy's parts are.
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Placeholder clips, each named after its field.
    public static SoundManager Sound(GameObject parent)
    {
        GameObject sound = Child(parent, "SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // The three sources share one object, so GetComponent<AudioSource>() on it returns
        // effectsSource, the first one added.
        soundManager.effectsSource = sound.AddComponent<AudioSource>();
        soundManager.gameplaySource = sound.AddComponent<AudioSource>();
        soundManager.gameplaySource.clip = AudioClip.Create("gameplay", 1, 1, 44100, false);
        soundManager.cutScene1Source = sound.AddComponent<AudioSource>();
        soundManager.cutScene1Source.clip = AudioClip.Create("cutScene1", 1, 1, 44100, false);
        // GetFields() with no flags returns the public fields, the static instance among them; the
        // type test keeps only the AudioClip ones, so each clip is named after its field, such as
        // "hitSound", the name PlayOneShot then logs.
        foreach (System.Reflection.FieldInfo clip in typeof(SoundManager).GetFields())
        {
            if (clip.FieldType == typeof(AudioClip))
                clip.SetValue(soundManager, AudioClip.Create(clip.Name, 1, 1, 44100, false));
        }
        return soundManager;
    }

    public static GpUiManager Hud(GameObject parent)
    {
        GameObject hud = Child(parent, "HUD");
        GpUiManager ui = hud.AddComponent<GpUiManager>();
        ui.commonControls = new[] { Child(hud, "Joystick"), Child(hud, "Fly"), Child(hud, "Punch"), Child(hud, "Kick") };
        // Index 0 is the joystick, the only common control given a component here.
        ui.commonControls[0].AddComponent<SimpleJoystick>();
        ui.shootingControls = new[] { Child(hud, "Fire"), Child(hud, "EquipWeapon"), Child(hud, "RocketFire") };
        ui.rescueControls = new[] { Child(hud, "PickUp"), Child(hud, "Drop") };
        // Index 2 is RocketFire, so the rocket launcher button sits on that control.
        ui.rocketLauncherButton = ui.shootingControls[2].AddComponent<Button>();
        ui.map = Child(hud, "Map");
        ui.healthBarFiller = Child(hud, "HealthBar").AddComponent<Image>();
        ui.timerFiller = Child(hud, "TimerBar").AddComponent<Image>();
        ui.staminaFiller = Child(hud, "StaminaBar").AddComponent<Image>();
        ui.HealthText = Child(hud, "HealthText").AddComponent<Text>();
        ui.TimeText = Child(hud, "TimeText").AddComponent<Text>();
        ui.StaminaText = Child(hud, "StaminaText").AddComponent<Text>();
        ui.criminalCount = Child(hud, "CriminalCount").AddComponent<Text>();
        ui.objectiveDialogue = Child(hud, "ObjectiveDialogue");
        ui.objectiveDialogue.AddComponent<ObjectiveDialogueHandler>().objectiveText = Child(ui.objectiveDialogue, "ObjectiveText").AddComponent<Text>();
        ui.levelCompleteDialogue = Child(hud, "LevelCompleteDialogue");
        ui.pauseDialogue = Child(hud, "PauseDialogue");
        ui.levelFailDialogue = Child(hud, "LevelFailDialogue");
        ui.watchVideoToUnlock = Child(hud, "WatchVideoToUnlock");
        ui.rateUsDialogue = Child(hud, "RateUsDialogue");
        // These start hidden, so the objective dialogue's handler does not wake with the scene;
        // its objectiveText is already set above and reachable all the same.
        foreach (GameObject dialogue in new[] { ui.objectiveDialogue, ui.levelCompleteDialogue, ui.pauseDialogue, ui.levelFailDialogue, ui.watchVideoToUnlock, ui.rateUsDialogue })
            dialogue.SetActive(false);
        ui.dummyLoading = Child(hud, "DummyLoading");
        ui.switchButton = Child(hud, "SwitchButton");
        // Adding a RectTransform replaces the object's Transform and keeps its parent, world
        // position and children; the position is then set on the new one, (50, 60, 0) in world
        // terms since HUD sits at the origin.
        ui.joyStickPosition = Child(hud, "JoystickPosition").AddComponent<RectTransform>();
        ui.joyStickPosition.position = new Vector3(50, 60, 0);
        ui.joystickBase = Child(hud, "JoystickBase").AddComponent<RectTransform>();
        ui.timeDecreaseAmount = 0.02f;
        ui.staminaIncreaseAmount = 0.05f;
        ui.staminaDecreaseAmount = 0.1f;
        return ui;
    }

    public static HeroControllerExtension Hero(GameObject parent)
    {
        GameObject city = Child(parent, "City");
        GameObject hero = Child(parent, "Hero");
        hero.AddComponent<CapsuleCollider>();
        hero.AddComponent<Animator>();
        // HeroCtrl looks the Animator up on each call, so it must sit on the same object; the
        // controller given here is the one ChangeAnimator swaps in.
        hero.AddComponent<HeroCtrl>().pickUpController = new RuntimeAnimatorController();
        HeroControllerExtension heroHealth = hero.AddComponent<HeroControllerExtension>();
        heroHealth.healthLeft = 100;
        heroHealth.totalHealth = 100;
        heroHealth.rightLegCollider = Child(hero, "RightLeg").AddComponent<CapsuleCollider>();
        // City is a sibling of the hero, and its MeshCollider is the only environment collider
        // listed.
        heroHealth.environmentColliders = new[] { city.AddComponent<MeshCollider>() };
        return heroHealth;
    }

    // The ground's top is at height 0.
    public static void Ground(GameObject parent)
    {
        GameObject ground = Child(parent, "Ground");
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // The box spans x and z from -100 to 100, so the enemy placed at (10, 0, 10) stands on it.
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
    }

    // Eleven children: the food pivot 0 and the hit box 10 one unit up, the colliders 1, the
    // attack zone 8.
    public static EnemyAI Enemy(GameObject parent)
    {
        GameObject enemy = Child(parent, "Enemy");
        for (int counter = 0; counter < 11; counter++)
            Child(enemy, "Part" + counter).transform.position = new Vector3(0, counter == 0 || counter == 10 ? 1 : 0, 0);
        EnemyAI enemyAI = enemy.AddComponent<EnemyAI>();
        enemyAI.animation_ = enemy.AddComponent<Animation>();
        enemy.AddComponent<EnemyHealth>();
        // GetChild counts in creation order, so these indices match the loop's counters; adding a
        // child before the loop would shift every one of them.
        enemyAI.pivotForFood = enemy.transform.GetChild(0);
        enemyAI.colliders = enemy.transform.GetChild(1).gameObject;
        enemy.transform.GetChild(8).gameObject.AddComponent<ActivateAttack>();
        enemy.transform.GetChild(10).gameObject.AddComponent<Hit>();
        // Part 10 carries both the Hit marker and a 1 by 2 by 1 box collider.
        enemy.transform.GetChild(10).gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        enemyAI.idlePrefix = "idle";
        enemyAI.noOfIdleAnimations = 1;
        enemyAI.walkPrefix = "walk";
        enemyAI.noOfWalkAnimations = 1;
        enemyAI.runPrefix = "run";
        enemyAI.noOfRunAnimations = 1;
        enemyAI.attackPrefix = "attack";
        enemyAI.noOfAttackAnimations = 3;
        enemyAI.hitPrefix = "hit";
        enemyAI.noOfHitAnimations = 1;
        enemyAI.deathPrefix = "death";
        enemyAI.noOfDeathAnimations = 1;
        enemyAI.walkSpeed = 1.5f;
        enemyAI.runSpeed = 4;
        enemyAI.attackSpeed = 4;
        enemyAI.attackForce = 10;
        enemyAI.attackDistance = 2;
        enemyAI.isHuman = true;
        return enemyAI;
    }
}
