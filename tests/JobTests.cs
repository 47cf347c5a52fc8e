// One test a job of ../shared/JOBS.md, each driving the game through the start's typed commands and scenes.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter output = new();
    Transform[] enemies;

    public JobTests()
    {
        ES2.path = Path.GetTempFileName();
        System.Console.SetOut(output);
        Player.Start();
    }

    static void Do(params string[] commands)
    {
        foreach (var c in commands) Player.Do(c);
    }

    static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static string TextOf(string name) => Get<Text>(name).text;
    static Color Rgba(byte r, byte g, byte b, byte a = 255) => new Color32(r, g, b, a);
    static Transform Warrior => GameObject.Find("Guerrier").transform;
    static Transform Angel => GameObject.Find("Ange Gardien").transform;
    static AngelScript AngelScript => Angel.GetComponent<AngelScript>();
    static GameManager Manager => Get<GameManager>("Main Camera");

    int Count(string text)
    {
        output.GetStringBuilder().Clear();
        Do("show");
        return output.ToString().Split('\n').Count(l => l.Contains(text));
    }

    // From the intro to the first frame of the game; calm removes both spawners before their first wave.
    void ToGame(bool calm = true)
    {
        if (!GameObject.Find("Play_Button")) Do("wait 6");
        Do("button Play_Button");
        while (!GameObject.Find("Guerrier")) Do("wait 0.02");
        enemies = Get<EnemySpawn>("EnemySpawner").enemy;
        if (!calm) return;
        Object.Destroy(GameObject.Find("EnemySpawner"));
        Object.Destroy(GameObject.Find("EnemySpawnerHardMode"));
        Do("wait 0.02");
    }

    // kind 0 is plain, 1 blue, 2 red; a speed of 0 keeps it where it is put.
    Transform Spawn(int kind, Vector3 at, float speed = 0)
    {
        var e = Object.Instantiate(enemies[kind], at, Quaternion.identity);
        e.GetComponent<EnemyMovement>().ennemySpeed = speed;
        return e;
    }

    void Steer(Vector3 to)
    {
        var d = to - Angel.position;
        float length = Vector2.Distance(to, Angel.position);
        Do($"axis Horizontal {d.x / length}", $"axis Vertical {d.y / length}", $"wait {(length - 0.7f) / 4}", "axis Horizontal 0", "axis Vertical 0");
    }

    [Fact]
    public void Intro_fades_in_holds_fades_out_and_loads_the_menu()
    {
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
        Do("wait 6");
        Assert.Equal("Difficulty : Normal", TextOf("Canvas/Difficulty/Text"));
        Assert.Equal("Highscore : none", TextOf("Highscore"));
        Assert.Equal("Highscore (Hard) : none", TextOf("HighscoreHard"));
        Assert.Equal("Keyboard : qwerty", TextOf("Canvas/Keyboard/Mode"));
        Assert.True(ES2.Load<bool>("Difficulty"));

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
        float x = Angel.position.x;
        Do("axis Horizontal 1", "wait 0.5");
        Assert.Equal(x, Angel.position.x);
        Do("axis Horizontal 0", "axis HorizontalAzerty 1", "wait 0.5");
        Assert.Equal(x + 2, Angel.position.x, 0.05f);
    }

    [Fact]
    public void Difficulty_button_switches_and_hard_runs_the_second_spawner()
    {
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
        Assert.True(Engine.quit);
        Player.Start();
        Do("wait 6");
        Assert.False(Player.Do("key escape"));
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "quit"));
    }

    [Fact]
    public void Play_button_fades_to_black_and_loads_the_game()
    {
        Do("wait 6", "button Play_Button", "wait 0.5");
        Assert.InRange(Get<Image>("Canvas/Fade").color.a, 0.3f, 0.7f);
        Do("wait 0.6");
        Assert.Contains("scene Game", output.ToString());
    }
}
