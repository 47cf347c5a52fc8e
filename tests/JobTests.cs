// One test a job of the game, each driving the game through the start's typed commands and scenes.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a fresh instance for each test, so the constructor and Dispose run around every
/// test. The assembly attribute above makes tests run one at a time, because each one swaps the
/// process-wide console writer and ES2.path and restarts the static Player.
/// </summary>
public class JobTests : System.IDisposable
{
    /// <summary>
    /// This collects everything the program writes to the console. Tests search it for lines such
    /// as "scene Menu", "scene Game" and "quit" unless Show has cleared it first.
    /// </summary>
    readonly StringWriter output = new();
    /// <summary>
    /// ToGame fills this before Calm destroys the spawner, so Spawn still has the prefabs after the
    /// spawner is gone.
    /// </summary>
    Transform[] enemies;

    /// <summary>
    /// The order matters here. The save path is set before Player.Start, so settings load from the
    /// new, empty temp file. Menu_shows_the_saved_settings relies on those defaults (Normal, none,
    /// qwerty). Console output is redirected before Start, so the first scene's messages are
    /// caught.
    /// </summary>
    public JobTests()
    {
        ES2.path = Path.GetTempFileName();
        System.Console.SetOut(output);
        Player.Start();
    }

    /// <summary>
    /// This removes the temp save file once the test is done.
    /// </summary>
    public void Dispose() => File.Delete(ES2.path);

    /// <summary>
    /// Commands run in order, and Player.Do's bool result is dropped. The escape test calls
    /// Player.Do directly to read that result.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (var c in commands) Player.Do(c);
    }

    /// <summary>
    /// The name may be a path through the hierarchy, such as "Canvas/Fade" or "Play_Button/Text".
    /// </summary>
    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static string TextOf(string name) => Get<Text>(name).text;
    /// <summary>
    /// The bytes pass through Color32's conversion, so each channel becomes byte/255; for example
    /// 80 gives about 0.314. The asserts then compare that Color with the program's colours.
    /// </summary>
    static Color Rgba(byte r, byte g, byte b, byte a = 255) => new Color32(r, g, b, a);
    /// <summary>
    /// These properties search again on every use, so they follow the new objects after
    /// Player.Start or Retry reloads a scene.
    /// </summary>
    static Transform Warrior => GameObject.Find("Guerrier").transform;
    static Transform Angel => GameObject.Find("Ange Gardien").transform;
    static AngelScript AngelScript => Angel.GetComponent<AngelScript>();
    static GameManager Manager => Get<GameManager>("Main Camera");

    /// <summary>
    /// This counts matching lines of the show dump, not occurrences of the text. Because Show
    /// clears the output first, earlier messages are gone after a call.
    /// </summary>
    int Count(string text) => Show().Split('\n').Count(l => l.Contains(text));

    // From the intro to the first frame of the game; calm removes both spawners before their first wave.
    void ToGame(bool calm = true)
    {
        // The play button exists only once the intro has handed over to the menu, which the intro
        // test shows happens by 5.8 s. The wait is skipped when the menu is already up.
        if (!GameObject.Find("Play_Button")) Do("wait 6");
        Do("button Play_Button");
        while (!GameObject.Find("Guerrier")) Do("wait 0.02");
        // The prefabs are read here, before Calm can destroy their spawner.
        enemies = Get<EnemySpawn>("EnemySpawner").enemy;
        if (calm) Calm();
    }

    static void Calm()
    {
        Object.Destroy(GameObject.Find("EnemySpawner"));
        Object.Destroy(GameObject.Find("EnemySpawnerHardMode"));
        // One short step lets the destroys take effect before the test goes on.
        Do("wait 0.02");
    }

    // kind 0 is plain, 1 blue, 2 red; a speed of 0 keeps it where it is put.
    Transform Spawn(int kind, Vector3 at, float speed = 0)
    {
        var e = Object.Instantiate(enemies[kind], at, Quaternion.identity);
        // Speed is set before any wait, so the enemy never moves at its prefab speed.
        e.GetComponent<EnemyMovement>().ennemySpeed = speed;
        return e;
    }

    void Steer(Vector3 to)
    {
        var d = to - Angel.position;
        float length = Vector2.Distance(to, Angel.position);
        // d divided by length gives a unit direction split over the two axes, and Distance ignores
        // z. At the 4 units a second the axis tests show, the angel stops about 0.6 short of the
        // target. For example, a target 5 away gets 1.1 s and is covered by 4.4 before both axes
        // return to 0.
        Do($"axis Horizontal {d.x / length}", $"axis Vertical {d.y / length}", $"wait {(length - 0.6f) / 4}", "axis Horizontal 0", "axis Vertical 0");
    }

    [Fact]
    public void Intro_fades_in_holds_fades_out_and_loads_the_menu()
    {
        // The timeline runs like this: at 1 s the black fade is part way in, at 2.2 s and 3.0 s it
        // is clear, and at 4.5 s it is darkening again. The menu is loaded only by 5.8 s.
        Do("wait 1");
        var fade = Get<Image>("Canvas/Fade");
        Assert.InRange(fade.color.a, 0.3f, 0.8f);
        Do("wait 1.2");
        Assert.InRange(fade.color.a, 0, 0.01f);
        Do("wait 0.8");
        Assert.InRange(fade.color.a, 0, 0.01f);
        Do("wait 1.5");
        Assert.InRange(fade.color.a, 0.3f, 0.8f);
        Assert.DoesNotContain("scene Menu", output.ToString());
        Do("wait 1.3");
        Assert.Contains("scene Menu", output.ToString());
    }

    [Fact]
    public void Menu_shows_the_saved_settings()
    {
        // With an empty save, the menu shows the defaults and Difficulty loads as true, which the
        // menu shows as Normal.
        Do("wait 6");
        Assert.Equal("Difficulty : Normal", TextOf("Canvas/Difficulty/Text"));
        Assert.Equal("Highscore : none", TextOf("Highscore"));
        Assert.Equal("Highscore (Hard) : none", TextOf("HighscoreHard"));
        Assert.Equal("Keyboard : qwerty", TextOf("Canvas/Keyboard/Mode"));
        Assert.True(ES2.Load<bool>("Difficulty"));

        // Saving false under Difficulty and KeyboardMode means Hard and azerty after the restart
        // below reloads the menu.
        ES2.Save(false, "Difficulty");
        ES2.Save(12, "highscore");
        ES2.Save(7, "hardhighscore");
        ES2.Save(false, "KeyboardMode");
        Player.Start();
        Do("wait 6");
        Assert.Equal("Difficulty : Hard", TextOf("Canvas/Difficulty/Text"));
        Assert.Equal("Highscore : 12", TextOf("Highscore"));
        Assert.Equal("Highscore (Hard) : 7", TextOf("HighscoreHard"));
        Assert.Equal("Keyboard : azerty", TextOf("Canvas/Keyboard/Mode"));
    }

    [Fact]
    public void Keyboard_button_switches_saves_and_sets_the_angels_axes()
    {
        // The first press gives azerty, and the saved flag is true after the second press (qwerty)
        // and false after the third (azerty). So true stands for qwerty.
        Do("wait 6", "button Keyboard");
        Assert.Equal("Keyboard : azerty", TextOf("Canvas/Keyboard/Mode"));
        Do("button Keyboard");
        Assert.Equal("Keyboard : qwerty", TextOf("Canvas/Keyboard/Mode"));
        Assert.True(ES2.Load<bool>("KeyboardMode"));
        Do("button Keyboard");
        Assert.False(ES2.Load<bool>("KeyboardMode"));

        Player.Start();
        Do("wait 6");
        Assert.Equal("Keyboard : azerty", TextOf("Canvas/Keyboard/Mode"));
        ToGame();
        // With azerty saved, the Horizontal axis leaves the angel where it is. HorizontalAzerty at
        // 1 moves it 2 units in 0.5 s, which is 4 units a second.
        float x = Angel.position.x;
        Do("axis Horizontal 1", "wait 0.5");
        Assert.Equal(x, Angel.position.x);
        Do("axis Horizontal 0", "axis HorizontalAzerty 1", "wait 0.5");
        Assert.Equal(x + 2, Angel.position.x, 0.05f);
    }

    [Fact]
    public void Difficulty_button_switches_and_hard_runs_the_second_spawner()
    {
        // In Hard the saved flag is false. ToGame(false) keeps both spawners, so after 0.15 s the
        // hard spawner is enabled and two dump lines mention EnemyMovement, against one in Normal.
        Do("wait 6", "button Difficulty");
        Assert.Equal("Difficulty : Hard", TextOf("Canvas/Difficulty/Text"));
        Assert.False(ES2.Load<bool>("Difficulty"));
        ToGame(false);
        Do("wait 0.15");
        Assert.True(Get<EnemySpawn>("EnemySpawnerHardMode").enabled);
        Assert.Equal(2, Count("EnemyMovement"));

        Player.Start();
        Do("wait 6", "button Difficulty");
        Assert.Equal("Difficulty : Normal", TextOf("Canvas/Difficulty/Text"));
        ToGame(false);
        Do("wait 0.15");
        Assert.False(Get<EnemySpawn>("EnemySpawnerHardMode").enabled);
        Assert.Equal(1, Count("EnemyMovement"));
    }

    [Fact]
    public void Credits_button_and_back_swap_the_credits_and_the_menu()
    {
        Do("wait 6", "button Credits_Button");
        Assert.True(Get<Text>("Credits").enabled);
        Assert.True(Get<Image>("Canvas/Image").enabled);
        Assert.False(Get<Image>("ImageTitle").enabled);
        // The credits view leaves Play_Button non-interactable, so the button command refuses it
        // and prints "no usable button Play_Button".
        Assert.False(Get<Button>("Play_Button").interactable);
        Assert.False(Get<Text>("Play_Button/Text").enabled);
        Assert.False(Get<Text>("HowtoButton/Text").enabled);
        Assert.True(Get<Button>("Credits_Back_Button").interactable);
        Do("button Play_Button");
        Assert.Contains("no usable button Play_Button", output.ToString());

        Do("button Credits_Back_Button");
        Assert.False(Get<Text>("Credits").enabled);
        Assert.True(Get<Image>("ImageTitle").enabled);
        Assert.True(Get<Button>("Play_Button").interactable);
        Assert.True(Get<Text>("Play_Button/Text").enabled);
        Assert.False(Get<Button>("Credits_Back_Button").interactable);
    }

    [Fact]
    public void How_to_button_and_back_swap_the_canvases()
    {
        Do("wait 6", "button HowtoButton");
        Assert.False(Get<Canvas>("Canvas").enabled);
        Assert.True(Get<Canvas>("CanvasHowTo").enabled);
        Do("button HowToBack");
        Assert.True(Get<Canvas>("Canvas").enabled);
        Assert.False(Get<Canvas>("CanvasHowTo").enabled);
    }

    [Fact]
    public void Pointer_over_a_menu_button_turns_its_label_yellow()
    {
        Do("wait 6", "hover Play_Button");
        Assert.Equal(Rgba(255, 255, 0), Get<Text>("Play_Button/Text").color);
        Do("leave Play_Button");
        Assert.Equal(Rgba(255, 255, 255), Get<Text>("Play_Button/Text").color);
    }

    [Fact]
    public void Exit_button_and_escape_end_the_program()
    {
        Do("wait 6", "button Exit_Button");
        // Engine.quit is set by the exit button. After a restart, escape makes Player.Do return
        // false, and the output, never cleared here, then holds two "quit" lines, one for each way
        // out.
        Assert.True(Engine.quit);
        Player.Start();
        Do("wait 6");
        Assert.False(Player.Do("key escape"));
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "quit"));
    }

    [Fact]
    public void Play_button_fades_to_black_and_loads_the_game()
    {
        // Half a second after Play, the fade is part way to black, and by 1.1 s the game scene has
        // been loaded.
        Do("wait 6", "button Play_Button", "wait 0.5");
        Assert.InRange(Get<Image>("Canvas/Fade").color.a, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.Contains("scene Game", output.ToString());
    }

    [Fact]
    public void Warrior_walks_to_the_mouse_and_dashes_inside_the_border()
    {
        ToGame();
        // Mouse pixel 280 at mid-height leads the warrior to x = -5, facing left while it walks.
        // Pixel 0 lies past the border, so it stops between -8.1 and -8.
        Do("mouse 280 360", "wait 0.2");
        Assert.InRange(Warrior.position.x, -2.1f, -1.9f);
        Assert.True((Warrior.rotation * Vector3.right).x < 0);
        Do("wait 1");
        Assert.Equal(-5, Warrior.position.x, 0.05f);
        Assert.Equal("WarriorStand", Get<Animator>("Guerrier").state);
        Do("mouse 0 360", "wait 1");
        Assert.InRange(Warrior.position.x, -8.1f, -8);

        // x sits 0.1 ahead of the start, so the 0.32 s dash covers 3.1 units toward the mouse. A
        // second click right after leaves the warrior in place for another 0.4 s, and by 0.6 s it
        // walks on, facing right.
        float x = Warrior.position.x + 0.1f;
        Do("mouse 1280 360", "click");
        Assert.Equal("WarriorDash", Get<Animator>("Guerrier").state);
        Do("wait 0.32");
        Assert.Equal(x + 3, Warrior.position.x, 0.01f);
        Do("click", "wait 0.4");
        Assert.Equal(x + 3, Warrior.position.x, 0.01f);
        Do("wait 0.2");
        Assert.True(Warrior.position.x > x + 3.2f);
        Assert.True((Warrior.rotation * Vector3.right).x > 0);

        // Toward the top-right corner, both a walk and a dash stop at the border, between 7.9 and
        // 8 on x and between 4.0 and 4.12 on y.
        Do("mouse 1280 720", "wait 3", "click", "wait 0.4");
        Assert.InRange(Warrior.position.x, 7.9f, 8);
        Assert.InRange(Warrior.position.y, 4.0f, 4.12f);
    }

    [Fact]
    public void Angel_moves_on_the_axes_and_stops_at_the_border()
    {
        ToGame();
        var animator = Get<Animator>("Ange Gardien");
        // At 4 units a second, 0.5 s at axis 1 reaches x = 3, and 0.25 s at -1 brings it back to
        // 2, now facing left. Two seconds up stop at the top border between 4.1 and 4.2.
        Do("axis Horizontal 1", "wait 0.5");
        Assert.Equal(3, Angel.position.x, 0.05f);
        Assert.Equal("DruidRun", animator.state);
        Do("axis Horizontal -1", "wait 0.25");
        Assert.Equal(2, Angel.position.x, 0.05f);
        Assert.True((Angel.rotation * Vector3.right).x < 0);
        Do("axis Horizontal 0", "wait 0.1");
        Assert.Equal("DruidStand", animator.state);
        Do("axis Vertical 1", "wait 2");
        Assert.InRange(Angel.position.y, 4.1f, 4.2f);
    }

    /// <summary>
    /// The lambda g =&gt; g uses the object's bool conversion, so only a found, live clone is
    /// taken. The result is null when none of the four exists.
    /// </summary>
    static GameObject Ingredient() => new[] { "Ing1", "Ing2", "Ing3", "Ing4" }.Select(n => GameObject.Find(n + "(Clone)")).FirstOrDefault(g => g);

    [Fact]
    public void Ingredients_are_picked_up_counted_and_replaced()
    {
        ToGame();
        var first = Ingredient();
        // The fourth character of the tag is read as a digit, so a tag ending in '3' at that place
        // gives kind 3, which picks ing3 below.
        int kind = first.tag[3] - '0';
        Assert.InRange(Mathf.Abs(first.transform.position.x), 1.9f, 7.2f);
        // Potion icons stay grey (80,80,80) until the counts cover them. Potion A uses ing3 and
        // ing4, and Potion Y uses ing1 and ing2.
        Assert.Equal(Rgba(80, 80, 80), AngelScript.PotionAImg.color);
        Steer(first.transform.position);
        // The picked-up ingredient is destroyed, so it tests false.
        Assert.False(first);
        // Rarely the next ingredient spawns where the angel stands and is picked up too.
        float count = new[] { AngelScript.ing1, AngelScript.ing2, AngelScript.ing3, AngelScript.ing4 }[kind - 1];
        Assert.Equal(count.ToString(), TextOf($"ing{kind}_text"));
        Assert.True(count >= 1);
        var second = Ingredient();
        Assert.True(second);
        Assert.Equal(Rgba(80, 80, 80), AngelScript.PotionYImg.color);

        // With every count at 1, the next pickup leaves both Potion A and Potion Y affordable, so
        // both icons turn white.
        AngelScript.ing1 = AngelScript.ing2 = AngelScript.ing3 = AngelScript.ing4 = 1;
        Steer(second.transform.position);
        Assert.False(second);
        Assert.Equal(Rgba(255, 255, 255), AngelScript.PotionAImg.color);
        Assert.Equal(Rgba(255, 255, 255), AngelScript.PotionYImg.color);
    }

    [Fact]
    public void Potion_A_beams_between_the_players_and_destroys_enemies_it_touches()
    {
        ToGame();
        // The warrior is first moved down-left, and the enemy is placed halfway between the two
        // players, on the line the beam will take.
        Do("mouse 200 500", "wait 1");
        AngelScript.ing3 = AngelScript.ing4 = 1;
        var enemy = Spawn(0, (Warrior.position + Angel.position) * 0.5f);
        Do("press PotionA", "wait 0.1");
        // Potion A spends one ing3 and one ing4, and the dump shows the beam's ends at the
        // players' positions with z 5. After 5 s the line and its collider are both off.
        Assert.Equal(0, AngelScript.ing3 + AngelScript.ing4);
        Assert.Equal("0", TextOf("ing4_text"));
        Assert.False(enemy);
        var line = Get<LineRenderer>("Beam");
        Assert.True(line.enabled);
        Assert.Contains($"from ({Warrior.position.x:F2}, {Warrior.position.y:F2}, 5.00) to ({Angel.position.x:F2}, {Angel.position.y:F2}, 5.00)", Show());
        Do("wait 5");
        Assert.False(line.enabled);
        Assert.False(Get<BoxCollider2D>("Beam").enabled);
    }

    string Show()
    {
        // The buffer is cleared first, so the result holds only the dump. Anything written before
        // is lost to later asserts.
        output.GetStringBuilder().Clear();
        Do("show");
        return output.ToString();
    }

    [Fact]
    public void Potions_B_and_X_tint_the_warrior_for_a_while_then_blink_back_to_white()
    {
        ToGame();
        var material = Warrior.GetComponent<Renderer>().material;
        // With ing2 and ing4 at 2, the first Potion B spends one of each and tints the warrior
        // (221,135,135). A second press while it is active leaves ing2 at 1. The tint is white by
        // 3.6 s, back on at 3.85 s as it blinks, and white again by 5.05 s.
        AngelScript.ing2 = AngelScript.ing4 = 2;
        Do("press PotionB");
        Assert.Equal(Rgba(221, 135, 135), material.color);
        Do("wait 1", "press PotionB");
        Assert.Equal(1, AngelScript.ing2);
        Do("wait 2.6");
        Assert.Equal(Color.white, material.color);
        Do("wait 0.25");
        Assert.Equal(Rgba(221, 135, 135), material.color);
        Do("wait 1.2");
        Assert.Equal(Color.white, material.color);

        AngelScript.ing1 = AngelScript.ing3 = 1;
        // Potion X spends ing1 and ing3, tints the warrior (152,136,255) and sets isBlue.
        Do("press PotionX");
        Assert.Equal(Rgba(152, 136, 255), material.color);
        Assert.True(Warrior.GetComponent<WarriorScript>().isBlue);
    }

    [Fact]
    public void Potion_Y_explosion_grows_fades_and_destroys_plain_enemies_only()
    {
        ToGame();
        AngelScript.ing1 = AngelScript.ing2 = 1;
        // Each enemy stands 1.2 units from the angel. After 0.1 s the explosion is part grown and
        // part faded. After 0.6 s only the plain enemy is gone, and the AOE is back at scale 1
        // with its collider off.
        var plain = Spawn(0, Angel.position + new Vector3(1.2f, 0));
        var blue = Spawn(1, Angel.position + new Vector3(0, 1.2f));
        var red = Spawn(2, Angel.position + new Vector3(0, -1.2f));
        Do("press PotionY", "wait 0.1");
        var aoe = GameObject.Find("AOE").transform;
        Assert.InRange(aoe.localScale.x, 1.1f, 2.9f);
        Assert.InRange(AngelScript.sphere.color.a, 0.1f, 0.9f);
        Do("wait 0.5");
        Assert.False(plain);
        Assert.True(blue && red);
        Assert.Equal(1, aoe.localScale.x);
        Assert.False(Get<CircleCollider2D>("AOE").enabled);
    }

    [Fact]
    public void Potion_panel_darkens_the_used_squares_and_swaps_on_DisplayRB()
    {
        ToGame();
        // The counts are still at their starting values here, yet pressing Potion B darkens
        // squares 2 and 4 to (30,30,30,139). Square 2 is light again within 0.6 s.
        Do("press PotionB");
        Assert.Equal(Rgba(30, 30, 30, 139), AngelScript.CarreIng2.color);
        Assert.Equal(Rgba(30, 30, 30, 139), AngelScript.CarreIng4.color);
        Assert.Equal(Rgba(255, 255, 255, 139), AngelScript.CarreIng1.color);
        Do("wait 0.6");
        Assert.Equal(Rgba(255, 255, 255, 139), AngelScript.CarreIng2.color);
        // Each DisplayRB press swaps which of OnDisplayed and OnHidden is active.
        Do("press DisplayRB");
        Assert.False(AngelScript.OnDisplayed.activeSelf);
        Assert.True(AngelScript.OnHidden.activeSelf);
        Do("press DisplayRB");
        Assert.True(AngelScript.OnDisplayed.activeSelf);
    }

    [Fact]
    public void Enemy_waves_come_from_past_the_edges_faster_down_to_the_minimum_with_super_enemies()
    {
        ToGame(false);
        var spawner = Get<EnemySpawn>("EnemySpawner");
        spawner.numberOfEnnemies = 10;
        // With ten enemies a wave, none exist at 0.06 s and all ten exist at 0.12 s, one or two of
        // them blue or red. They appear near |x| 9.89 or |y| 6, and the gap is then 1.95.
        Do("wait 0.06");
        Assert.Equal(0, Count("EnemyMovement"));
        Do("wait 0.06");
        Assert.Equal(10, Count("EnemyMovement"));
        Assert.InRange(Count("EnemyBleu(Clone)") + Count("EnemyRouge(Clone)"), 1, 2);
        var p = GameObject.Find("Enemy(Clone)").transform.position;
        Assert.True(Mathf.Abs(Mathf.Abs(p.x) - 9.89f) < 0.1f || Mathf.Abs(Mathf.Abs(p.y) - 6) < 0.1f);
        Assert.Equal(1.95f, spawner.differenceBetweenSpawn, 0.001f);

        // With the gap set to 0.5, three seconds later the count is 20 and the gap is still 0.5.
        spawner.differenceBetweenSpawn = 0.5f;
        Do("wait 3");
        Assert.Equal(20, Count("EnemyMovement"));
        Assert.Equal(0.5f, spawner.differenceBetweenSpawn);
    }

    [Fact]
    public void Enemies_chase_the_nearer_player_and_kill_or_die_by_the_dash()
    {
        ToGame();
        var warrior = Warrior.GetComponent<WarriorScript>();
        // Clicking starts a dash, and a plain enemy placed on the dashing warrior is destroyed
        // within 0.04 s.
        Do("mouse 280 360", "wait 1", "click");
        var plain = Spawn(0, Warrior.position);
        Do("wait 0.04");
        Assert.False(plain);
        AngelScript.ing1 = AngelScript.ing3 = 1;
        // Once Potion X has turned the warrior blue, a dash destroys a blue enemy and the warrior
        // lives. A red enemy placed on the dashing warrior disables it, plays DeadWar and ends the
        // game.
        Do("press PotionX", "wait 1", "click");
        var blue = Spawn(1, Warrior.position);
        Do("wait 0.04");
        Assert.False(blue);
        Assert.True(warrior.enabled);
        Do("wait 1", "click");
        Spawn(2, Warrior.position);
        Do("wait 0.04");
        Assert.False(warrior.enabled);
        Assert.Equal("DeadWar", Get<Animator>("Guerrier").state);
        Assert.True(Manager.isGameOver);

        Player.Start();
        ToGame();
        Do("mouse 280 360", "wait 1");
        // The chaser starts 3 above the warrior at 1.5 units a second. After 1 s it is halfway, at
        // y 1.5 on the warrior's x, and by 2 s it has reached the warrior and killed it.
        var chaser = Spawn(0, Warrior.position + new Vector3(0, 3), 1.5f);
        Do("wait 1");
        Assert.Equal(-5, chaser.position.x, 0.01f);
        Assert.Equal(1.5f, chaser.position.y, 0.05f);
        Do("wait 1");
        Assert.False(Warrior.GetComponent<WarriorScript>().enabled);
        Assert.True(Manager.isGameOver);

        Player.Start();
        ToGame();
        // An enemy placed on the angel kills it and ends the game too.
        Spawn(1, Angel.position);
        Do("wait 0.04");
        Assert.False(AngelScript.enabled);
        Assert.Equal("DeadWar", Get<Animator>("Ange Gardien").state);
        Assert.True(Manager.isGameOver);
    }

    [Fact]
    public void A_destroyed_enemy_leaves_an_explosion_and_a_kill_but_not_when_the_scene_ends()
    {
        ToGame();
        Do("mouse 280 360", "wait 1", "click");
        var at = Warrior.position;
        Spawn(0, at);
        Do("wait 0.04");
        // The explosion appears where the enemy died and the kill count becomes 1. The explosion
        // is gone after 0.5 s.
        var explosion = GameObject.Find("Explosion(Clone)");
        Assert.Equal(at.x, explosion.transform.position.x);
        Assert.Equal(1, Manager.kills);
        Do("wait 0.5");
        Assert.False(explosion);

        // The enemy at (0, 4) is still alive when Retry reloads the scene. After the second "scene
        // Game", no explosion exists and kills are 0. Quitting with an enemy alive leaves no
        // explosion either.
        Spawn(0, new Vector3(0, 4));
        Spawn(0, Angel.position);
        Do("wait 1.2", "button Retry");
        Assert.Equal(3, output.ToString().Split("scene Game").Length);
        Assert.False(GameObject.Find("Explosion(Clone)"));
        Assert.Equal(0, Manager.kills);
        Spawn(0, new Vector3(0, 4));
        Application.Quit();
        Do("wait 0.02");
        Assert.True(Engine.quit);
        Assert.False(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void Score_counts_the_seconds_until_game_over()
    {
        ToGame();
        // The score is whole seconds of play: 0 at 0.9 s, 1 at 1.1 s, 3 at 3.1 s. It stays 3 after
        // the angel dies.
        Do("wait 0.9");
        Assert.Equal("0", TextOf("Score"));
        Do("wait 0.2");
        Assert.Equal("1", TextOf("Score"));
        Do("wait 2");
        Assert.Equal("3", TextOf("Score"));
        Spawn(0, Angel.position);
        Do("wait 5");
        Assert.Equal("3", TextOf("Score"));
    }

    [Fact]
    public void Start_pauses_and_Resume_restarts_time()
    {
        ToGame();
        // Start sets the time scale to 0, so the score stays 1 through two seconds of pause and
        // both players are disabled. Resume restores scale 1, and one more second gives 2.
        Do("wait 1.1", "press Start", "wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("1", TextOf("Score"));
        Assert.True(Get<Button>("Resume").interactable && Get<Text>("Resume/Text").enabled);
        Assert.True(Get<Button>("BackTo").interactable && Get<Text>("BackTo/Text").enabled);
        Assert.False(AngelScript.enabled || Warrior.GetComponent<WarriorScript>().enabled);
        Do("button Resume", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("2", TextOf("Score"));
        Assert.False(Get<Button>("Resume").interactable || Get<Text>("Resume/Text").enabled);
        Assert.True(AngelScript.enabled && Warrior.GetComponent<WarriorScript>().enabled);
        Do("press Start", "button BackTo", "wait 1.5");
        Assert.EndsWith("scene Menu\n", output.ToString());
    }

    [Fact]
    public void Game_over_slows_time_saves_the_high_score_and_leads_to_retry_or_the_menu()
    {
        ToGame();
        // Dying at about 2 s slows time to 0.3, and Retry becomes usable only after a further
        // second. The end text marks the new high score, which is saved under "highscore".
        Do("wait 2.05");
        Spawn(0, Angel.position);
        Do("wait 0.1");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.False(Get<Button>("Retry").interactable);
        Do("wait 1");
        Assert.True(Get<Button>("Retry").interactable && Get<Button>("BackTo").interactable);
        Assert.Equal("Score : 2\nNew High Score : 2\nKills : 0", Get<Text>("ScoreEnd").text);
        Assert.Equal(2, ES2.Load<int>("highscore"));
        var music = GameObject.Find("Music(Clone)");
        // Retry keeps the same music object and makes no second copy.
        Do("button Retry");
        Assert.Equal(1, Time.timeScale);
        Assert.Same(music, GameObject.Find("Music(Clone)"));
        Assert.Equal(1, Count("Music(Clone)"));

        Calm();
        Spawn(0, Angel.position);
        Do("wait 1.2");
        // Dying at once after Retry scores 0, so the end text shows the saved 2 without "New".
        // Going back to the menu shows Highscore 2 and removes the music.
        Assert.Equal("Score : 0\nHigh Score : 2\nKills : 0", Get<Text>("ScoreEnd").text);
        Do("button BackTo", "wait 3.5");
        Assert.EndsWith("scene Menu\n", output.ToString());
        Assert.Equal("Highscore : 2", TextOf("Highscore"));
        Assert.False(GameObject.Find("Music(Clone)"));

        // The hard score is kept under its own key. No button is pressed after this game over, yet
        // after 70 s the menu shows the hard high score of 1.
        Do("button Difficulty");
        ToGame();
        Do("wait 1.05");
        Spawn(0, Angel.position);
        Do("wait 1.2");
        Assert.Equal("Score : 1\nNew High Score (Hard) : 1\nKills : 0", Get<Text>("ScoreEnd").text);
        Do("wait 70");
        Assert.Equal("Highscore (Hard) : 1", TextOf("HighscoreHard"));
    }
}
