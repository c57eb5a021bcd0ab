using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so that xunit runs the tests in turn on the stand-in's static state.
public class GameTests
{
    GameObject rocket;
    Text energy;
    AudioSource audio;
    /// <summary>
    /// Compared by reference to tell which sound is playing.
    /// </summary>
    AudioClip thrust = new(), won = new(), lost = new();
    ParticleSystem flame, explosion, win;

    public GameTests()
    {
        SceneManager.sceneCountInBuildSettings = 3;
        SceneManager.sceneLoaded = scene =>
        {
            rocket = new GameObject();
            rocket.AddComponent<Rigidbody>();
            audio = rocket.AddComponent<AudioSource>();
            rocket.AddComponent<RocketEngine>(new
            {
                EnergyUI = energy = rocket.AddComponent<Text>(),
                rocketsound = thrust, rocketwin = won, gameover = lost,
                ogonotraketi = flame = Particles(), vzruvraketi = explosion = Particles(), completelevel = win = Particles()
            });
        };
        SceneManager.LoadScene(1);
        Frames(1);
    }

    static ParticleSystem Particles() => new GameObject().AddComponent<ParticleSystem>();
    static int Level => SceneManager.GetActiveScene().buildIndex;

    static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++) PlayerLoop.Step(0.02f, keys);
    }

    void Hit(GameObject other) => rocket.SendMessage("OnCollisionEnter", new Collision { gameObject = other });

    [Fact]
    public void MenuLoadsFirstLevelOnSpace()
    {
        // The callback still builds a rocket here, so this menu scene holds one beside the
        // MainMenu.
        SceneManager.LoadScene(0);
        new GameObject().AddComponent<MainMenu>();
        Frames(1);
        Assert.Equal(0, Level);
        // Space newly held makes GetKeyDown true in this frame.
        Frames(1, KeyCode.Space);
        Assert.Equal(1, Level);
    }

    [Fact]
    public void ObstacleSwingsFromWhereItStarted()
    {
        var obstacle = new GameObject();
        obstacle.transform.position = new Vector3(1, 0, 0);
        obstacle.AddComponent<MOVES>(new { Fuck = new Vector3(4, 0, 0), Speed = 0.5f });
        Frames(130);
        // The expected x is computed from Time.time, which carries over from earlier tests, rather
        // than fixed; the offset of 1 checks that the swing is measured from where the obstacle
        // began.
        Assert.Equal(1 + 4 * Mathf.PingPong(Time.time * 0.5f, 1f), obstacle.transform.position.x, 4);
    }

    [Fact]
    public void ThrustBurnsEnergyUntilNoneIsLeft()
    {
        var body = rocket.GetComponent<Rigidbody>();
        Frames(10, KeyCode.Space);
        Assert.Equal("98", energy.text);
        Assert.True(body.force.y > 0 && flame.isPlaying && audio.playing == thrust);
        Frames(1);
        Assert.False(audio.isPlaying || flame.isPlaying);
        Frames(500, KeyCode.Space);
        Assert.Equal("0", energy.text);
        Assert.False(flame.isPlaying);
    }

    [Fact]
    public void ATurnsOneWayAndDTheOther()
    {
        Frames(10, KeyCode.A);
        // Expects 2 degrees a frame: ten A frames give 20, then twenty D frames take it back 40 to
        // -20.
        Assert.Equal(20, rocket.transform.eulerAngles.z, 3);
        Frames(20, KeyCode.D);
        Assert.Equal(-20, rocket.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void EnergyCanRefuelsAndGoes()
    {
        var can = new GameObject { tag = "monsterenergy" };
        var collider = can.AddComponent<BoxCollider>();
        Hit(can);
        Assert.Equal("300", energy.text);
        Assert.True(!collider.enabled && can.destroyed);
    }

    [Fact]
    public void FinishWaitsTwoSecondsThenWrapsAfterTheLastLevel()
    {
        SceneManager.LoadScene(2);
        Frames(1);
        Hit(new GameObject { tag = "Finish" });
        Assert.True(audio.playing == won && win.isPlaying);
        Hit(new GameObject());
        Assert.False(explosion.isPlaying);
        // The hit comes at some time T after one frame; 95 frames is T+1.9 s, still level 2, and
        // 105 is T+2.1 s, past a two-second wait, when the level wraps from the last of three
        // scenes back to 1.
        Frames(95);
        Assert.Equal(2, Level);
        Frames(10);
        Assert.Equal(1, Level);
    }

    [Fact]
    public void CrashReturnsToFirstLevelAfterDelay()
    {
        SceneManager.LoadScene(2);
        Frames(1);
        Hit(new GameObject { tag = "Rock" });
        Assert.True(audio.playing == lost && explosion.isPlaying);
        // 70 frames (1.4 s) still show level 2 and 80 frames (1.6 s) show level 1, so the crash
        // delay lies between the two.
        Frames(70);
        Assert.Equal(2, Level);
        Frames(10);
        Assert.Equal(1, Level);
    }

    [Fact]
    public void BroIsHarmless()
    {
        Hit(new GameObject { tag = "Bro" });
        Frames(10, KeyCode.Space);
        Assert.True(flame.isPlaying && !explosion.isPlaying);
    }

    [Fact]
    public void LSkipsToTheNextLevel()
    {
        Frames(1, KeyCode.L);
        Assert.Equal(2, Level);
    }
}
