// Plays Unity's part: builds each scene's objects, holds keys for frames at 50 a second, reports
// the rocket's contacts and prints what came of each line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Stays null until a level loads, so on the menu the output is just "scene 0".
GameObject rocket = null, obstacle = null;
Text energy = null;
ParticleSystem flame = null;
ParticleSystem Particles() => new GameObject().AddComponent<ParticleSystem>();

SceneManager.sceneCountInBuildSettings = 3;
// Runs inside each LoadScene call: scene 0 gets only a MainMenu, and any other scene gets a new
// obstacle and rocket.
SceneManager.sceneLoaded = scene =>
{
    if (scene.buildIndex == 0) { new GameObject().AddComponent<MainMenu>(); return; }
    obstacle = new GameObject();
    obstacle.AddComponent<MOVES>(new { Fuck = new Vector3(4, 0, 0), Speed = 0.5f });
    rocket = new GameObject();
    rocket.AddComponent<Rigidbody>();
    rocket.AddComponent<AudioSource>();
    rocket.AddComponent<RocketEngine>(new
    {
        EnergyUI = energy = rocket.AddComponent<Text>(),
        rocketsound = new AudioClip(), rocketwin = new AudioClip(), gameover = new AudioClip(),
        ogonotraketi = flame = Particles(), vzruvraketi = Particles(), completelevel = Particles()
    });
};
SceneManager.LoadScene(0);

// A line is either keys then a frame count, as "A Space 10", or "- 5" for five frames with no key
// held, or "hit" and a tag, as "hit Rock".
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A bare count such as "5" is skipped, so "-" stands in for "no keys".
    if (words.Length < 2) continue;
    if (words[0] != "hit")
    {
        // A word that is not a KeyCode name makes Enum.Parse throw, which ends the program.
        var keys = words[..^1].Where(w => w != "-").Select(Enum.Parse<KeyCode>).ToArray();
        for (int i = int.Parse(words[^1]); i > 0; i--) PlayerLoop.Step(0.02f, keys);
    }
    else if (rocket != null)
    {
        var other = new GameObject { tag = words[1] };
        other.AddComponent<BoxCollider>();
        // Calls OnCollisionEnter on each script of the rocket; a hit before any level has loaded
        // is ignored.
        rocket.SendMessage("OnCollisionEnter", new Collision { gameObject = other });
    }
    int scene = SceneManager.GetActiveScene().buildIndex;
    Console.WriteLine(rocket == null ? "scene 0" : $"scene {scene}: energy {energy.text}, angle {rocket.transform.eulerAngles.z:0.##}, " +
        $"force {rocket.GetComponent<Rigidbody>().force}, sound {rocket.GetComponent<AudioSource>().isPlaying}, " +
        $"flame {flame.isPlaying}, obstacle {obstacle.transform.position}");
}
