// The engine player's scenes, built from code: the objects, names, tags, components and Inspector values that
// the scripts look up or use, and the buttons' OnClick. Missing art is a blank Sprite.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene method runs inside Engine.Load. Objects join Engine.objects in the order they are
/// made, which is the order show prints them and Step starts and updates them.
/// </summary>
static class Scenes
{
    public static void Register()
    {
        // Engine.Load indexes this dictionary, so any scene name asked for must be registered here
        // or the lookup throws.
        Application.scenes["Intro"] = Intro;
        Application.scenes["Menu"] = Menu;
        Application.scenes["Game"] = Game;
    }

    /// <summary>
    /// x and y are a position in the scene, not an offset from the parent; later moves of the
    /// parent carry the child along.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    static GameObject MakeCanvas(string name, bool shown = true)
    {
        var g = Make(name);
        // A disabled Canvas makes Player's button command refuse every button below it.
        g.AddComponent<Canvas>().enabled = shown;
        return g;
    }

    static Text Label(string name, GameObject parent, string text, bool shown = true)
    {
        var t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        t.enabled = shown;
        return t;
    }

    /// <summary>
    /// Color.white is not a compile-time constant, so it cannot be the default value; null stands
    /// for white.
    /// </summary>
    static Image Picture(string name, GameObject parent, bool shown = true, Color? color = null)
    {
        var i = Make(name, parent).AddComponent<Image>();
        i.enabled = shown;
        i.color = color ?? Color.white;
        return i;
    }

    /// <summary>
    /// An Image with a Button and a child Text. labelShown hides only the Text, and labelName
    /// renames that child, as "Mode" does for the Keyboard item.
    /// </summary>
    static GameObject MakeButton(string name, GameObject parent, string label, Action onClick, bool labelShown = true, string labelName = "Text")
    {
        var g = Picture(name, parent).gameObject;
        g.AddComponent<Button>().onClick = onClick;
        Label(labelName, g, label, labelShown);
        return g;
    }

    // Kept out of the scene, to be cloned.
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Make(name);
        g.tag = tag;
        // Instantiate builds its clone through the GameObject constructor, so the clone joins the
        // scene, while the prefab itself stays out of Find, show and Step.
        Engine.objects.Remove(g);
        return g;
    }

    static Transform Body(string name, string tag)
    {
        var g = Prefab(name, tag);
        g.AddComponent<SpriteRenderer>();
        // The Rigidbody2D is what lets a body's overlaps count as triggers. The warrior and angel
        // have colliders but no Rigidbody2D, so each meets bodies but never the other.
        g.AddComponent<CircleCollider2D>().radius = 0.4f;
        g.AddComponent<Rigidbody2D>();
        return g.transform;
    }

    static Transform Enemy(string name, string tag)
    {
        var t = Body(name, tag);
        // The layer and the speed carry over into each enemy clone, since Clone keeps the layer
        // and copies components field by field.
        t.gameObject.layer = 8;
        t.gameObject.AddComponent<EnemyMovement>().ennemySpeed = 1.5f;
        return t;
    }

    static void Intro()
    {
        Make("Intro_Manager").AddComponent<Intro_Manager>().fade = Picture("Fade", MakeCanvas("Canvas"), color: Color.black);
    }

    static void Menu()
    {
        var m = Make("MenuManager").AddComponent<MenuManager>();
        var canvas = MakeCanvas("Canvas");
        // Menu buttons also carry a TextScript, which is what Player's hover and leave commands
        // reach.
        GameObject Item(string name, GameObject parent, string label, Action onClick, string labelName = "Text")
        {
            var g = MakeButton(name, parent, label, onClick, labelName: labelName);
            g.AddComponent<TextScript>();
            return g;
        }
        m.ImageTitle = Picture("ImageTitle", canvas).gameObject;
        m.Image = Picture("Image", canvas, false).gameObject;
        m.Play_Button = Item("Play_Button", canvas, "Play", m.Play);
        m.Exit_Button = Item("Exit_Button", canvas, "Exit", m.Quit);
        m.Credits_Button = Item("Credits_Button", canvas, "Credits", m.Credits_aff);
        m.HowtoButton = Item("HowtoButton", canvas, "How to play", m.DisplayHowTo);
        // GetComponentInChildren finds the label Text under the button, which here is the child
        // named "Mode".
        m.KeyboardType = Item("Keyboard", canvas, "Keyboard : qwerty", m.SwitchKey, "Mode").GetComponentInChildren<Text>();
        m.difficultyText = Item("Difficulty", canvas, "Difficulty : Normal", m.ChangeDifficulty).GetComponentInChildren<Text>();
        m.highScore = Label("Highscore", canvas, "");
        m.highScoreHard = Label("HighscoreHard", canvas, "");
        m.Credits = Label("Credits", canvas, "Credits").gameObject;
        m.Credits_Back_Button = Item("Credits_Back_Button", canvas, "Back", m.Credits_aff);
        m.fade = Picture("Fade", canvas, false, Color.clear);
        // A disabled root Canvas, so the button command refuses its Back button until the canvas
        // is enabled; both How-to buttons call DisplayHowTo.
        var howTo = MakeCanvas("CanvasHowTo", false);
        Label("HowTo", howTo, "Warrior: mouse, click to dash. Angel: arrow keys, pick up ingredients, brew potions A B X Y.");
        Item("HowToBack", howTo, "Back", m.DisplayHowTo);
        // Made as a prefab, so its KeyboardMode script never runs unless a clone is instantiated.
        m.KeyboardMode = Prefab("KeyboardMode");
        m.KeyboardMode.AddComponent<KeyboardMode>();
    }

    static void Game()
    {
        var camera = Make("Main Camera");
        // The tag lets Camera.main find this camera. It sits at z -10 while the rest of the scene
        // is at z 0, so WorldToScreenPoint gives 10 as z.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var gm = camera.AddComponent<GameManager>();
        camera.AddComponent<IngSpawn>().ingredients = new[] { Body("Ing1", "Ing1"), Body("Ing2", "Ing2"), Body("Ing3", "Ing3"), Body("Ing4", "Ing4") };
        var canvas = MakeCanvas("Canvas");
        Label("Score", canvas, "0");

        var warrior = Make("Guerrier", null, -1, 0);
        warrior.tag = "Warrior";
        var w = warrior.AddComponent<WarriorScript>();
        w.warriorSpeed = 5;
        w.dashPower = 3;
        w.dashDuration = 0.3f;
        w.waitAfterDashDuration = 0.5f;
        warrior.AddComponent<Animator>();
        warrior.AddComponent<SpriteRenderer>();
        warrior.AddComponent<AudioSource>();
        warrior.AddComponent<CircleCollider2D>().radius = 0.4f;

        var angel = Make("Ange Gardien", null, 1, 0);
        angel.tag = "Angel";
        var a = angel.AddComponent<AngelScript>();
        a.angelSpeed = 4;
        a.ingBlinkDuration = 0.5f;
        a.WarTransform = warrior.transform;
        angel.AddComponent<Animator>();
        angel.AddComponent<SpriteRenderer>();
        angel.AddComponent<CircleCollider2D>().radius = 0.4f;
        // Placed at (1, 0), the angel's own spot, and parented so that it follows the angel; its
        // collider and sphere start disabled.
        a.AOE = Make("AOE", angel, 1, 0);
        a.AOE.AddComponent<AOE>();
        a.AOE.AddComponent<CircleCollider2D>().enabled = false;
        a.sphere = a.AOE.AddComponent<SpriteRenderer>();
        a.sphere.enabled = false;
        a.audioAoe = a.AOE.AddComponent<AudioSource>();
        // A root object, so moving the angel does not move the beam; its collider and line start
        // disabled.
        var beam = Make("Beam");
        beam.AddComponent<BeamCollider>();
        beam.AddComponent<BoxCollider2D>().enabled = false;
        a.beamobject = beam.transform;
        a.line = beam.AddComponent<LineRenderer>();
        a.line.enabled = false;
        a.audiobeam = beam.AddComponent<AudioSource>();

        for (int i = 1; i <= 4; i++) Label($"ing{i}_text", canvas, "0");
        a.PotionAImg = Picture("PotionA", canvas);
        a.PotionBImg = Picture("PotionB", canvas);
        a.PotionXImg = Picture("PotionX", canvas);
        a.PotionYImg = Picture("PotionY", canvas);
        a.CarreIng1 = Picture("CarreIng1", canvas);
        a.CarreIng2 = Picture("CarreIng2", canvas);
        a.CarreIng3 = Picture("CarreIng3", canvas);
        a.CarreIng4 = Picture("CarreIng4", canvas);
        a.OnDisplayed = Make("OnDisplayed", canvas);
        a.BigPotionAImg = Picture("BigPotionA", a.OnDisplayed);
        a.BigPotionBImg = Picture("BigPotionB", a.OnDisplayed);
        a.BigPotionXImg = Picture("BigPotionX", a.OnDisplayed);
        a.BigPotionYImg = Picture("BigPotionY", a.OnDisplayed);
        a.HideMenuButton = Picture("HideMenuButton", a.OnDisplayed);
        a.OnHidden = Make("OnHidden", canvas);
        // Inactive, so HideMenuButton2 below is not active in hierarchy: Find, show and Step skip
        // it until OnHidden is activated.
        a.OnHidden.SetActive(false);
        a.HideMenuButton2 = Picture("HideMenuButton2", a.OnHidden);
        // All five fields hold one and the same blank Sprite.
        a.AlternativePotionA = a.AlternativePotionB = a.AlternativePotionX = a.AlternativePotionY = a.AlternativeHideMenu = new Sprite();

        // Made with hidden labels; the Image and Button themselves stay enabled.
        gm.Resume = MakeButton("Resume", canvas, "Resume", gm.pause, false);
        gm.BackTo = MakeButton("BackTo", canvas, "Back to menu", gm.BackToMenu, false);
        gm.Retry = MakeButton("Retry", canvas, "Retry", gm.RetryF, false);
        gm.ScoreEnd = Label("ScoreEnd", canvas, "", false);
        gm.fade = Picture("Fade", canvas, false, Color.clear);
        var music = Prefab("Music");
        // isPlaying is set directly. The Music object is a prefab outside the scene, so gm.Music
        // points at the prefab's transform.
        music.AddComponent<AudioSource>().isPlaying = true;
        gm.Music = music.transform;
        var explosion = Prefab("Explosion");
        explosion.AddComponent<ExplosionScript>();
        explosion.AddComponent<SpriteRenderer>();
        var clip = explosion.AddComponent<Animator>();
        // Every 0.5 s of scaled time, a live clone's Animator sends "Destroy" to the clone's
        // scripts, as the clip's end event would.
        clip.clipLength = 0.5f;
        clip.clipEvent = "Destroy";
        Resources.prefabs["Explosion"] = explosion;

        var enemies = new[] { Enemy("Enemy", "Mechant"), Enemy("EnemyBleu", "MechantBleu"), Enemy("EnemyRouge", "MechantRouge") };
        Make("EnemySpawner").AddComponent<EnemySpawn>().enemy = enemies;
        gm.EnemySpawnerHardMode = Make("EnemySpawnerHardMode");
        var hard = gm.EnemySpawnerHardMode.AddComponent<EnemySpawn>();
        // Both spawners share one array of the three enemy prefabs.
        hard.enemy = enemies;
        // Disabled, so Step neither starts nor updates it until it is enabled.
        hard.enabled = false;
    }
}
