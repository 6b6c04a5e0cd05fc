// The start: does the engine's part. It builds the scenes of the build as the editor wired them, runs frames,
// and reads the player's input from standard input, a line a step: <seconds> [key ...] [Axis=value ...] [click]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Cinemachine;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Invoked by Play once, before the line's frames run, when the line holds the word click;
    /// Title points it at the intro text and Level1 sets it to null.
    /// </summary>
    public static Action click;

    /// <summary>
    /// Plays until standard input ends, one Play step for each line, and prints one status line per
    /// input line.
    /// </summary>
    static void Main()
    {
        Start("Title");
        for (string line; (line = Console.ReadLine()) != null;) Play(line);
    }

    /// <summary>
    /// Registering again only overwrites the same two entries, and timeScale is static, so it is
    /// reset for a run that follows another in the same process. LoadScene only marks the scene
    /// pending: the first Step builds it at its end and sends Awake, and the second runs Start and
    /// one Update.
    /// </summary>
    public static void Start(string scene)
    {
        SceneManager.scenes["Title"] = Title;
        SceneManager.scenes["Level 1"] = Level1;
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    public static void Play(string line)
    {
        // Joining left shift keeps it one word through the split; every underscore then becomes a
        // space, so Mouse_ScrollWheel=-1 reaches the game as the axis Mouse ScrollWheel.
        var words = line.Replace("left shift", "left_shift").Split(' ', StringSplitOptions.RemoveEmptyEntries)
            .Select(w => w.Replace('_', ' ')).ToArray();
        // Words after the seconds that have no '=' are held for every frame of the line; down is a
        // separate copy because Engine.Step clears it after each frame, so GetKeyDown holds for
        // the first frame only.
        Input.held = words.Skip(1).Where(w => !w.Contains('=')).ToHashSet();
        Input.down = Input.held.ToHashSet();
        Input.axes = words.Where(w => w.Contains('=')).ToDictionary(w => w.Split('=')[0], w => float.Parse(w.Split('=')[1]));
        if (Input.held.Remove("click")) click?.Invoke();
        // Frames are a fixed, unscaled 0.02 s, so timeScale changes game time but not the frame
        // count: "0.1" runs 5 frames, and the 0.001 keeps float drift in t from allowing a sixth.
        for (float t = 0; t < float.Parse(words[0]) - 0.001f; t += Time.frameLength) Engine.Step();
        Input.held.Clear();
        Input.axes.Clear();
        Console.WriteLine(Status());
    }

    /// <summary>
    /// Reports the title while a GameStarter is live; otherwise the level's janitor, pivot, meter
    /// and KidsHandler must all be live.
    /// </summary>
    static string Status()
    {
        string text = $"[{SceneManager.GetActiveScene().name}] ";
        var starter = Object.FindObjectOfType<GameStarter>();
        if (starter) return text + $"text \"{starter.text.text}\"" + (starter.hints.activeSelf ? ", hints shown" : "");
        var janitor = Object.FindObjectOfType<Janitor_Movement>();
        var pivot = Object.FindObjectOfType<Janitor_Pivot>();
        var meter = Object.FindObjectOfType<LitterHandler>();
        text += $"janitor {janitor.transform.position} facing {janitor.GFX.eulerAngles.y:0}, camera {pivot.transform.eulerAngles.y:0}"
            + $" at {pivot.cam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset}, litter {meter.percentage.text}"
            + $", kids alive {Object.FindObjectsOfType<Kid_Patrol>().Count(k => k.GetComponent<Collider>().enabled)}";
        if (Object.FindObjectOfType<KidsHandler>().closeUpCam.activeSelf) text += $", close-up, time x{Time.timeScale}";
        if (meter.winScreen.enabled) text += ", WIN screen";
        return text + (meter.loseScreen.enabled ? ", LOSE screen" : "");
    }

    public static void Title()
    {
        var starter = new GameObject("Game Starter").AddComponent<GameStarter>();
        starter.text = new GameObject("Intro Text").AddComponent<TextMeshPro>();
        starter.textString = new[] { "The kids made a mess.", "Sweep it up." };
        starter.delayChar = 0.05f;
        starter.hints = new GameObject("Hints");
        starter.hints.SetActive(false);
        var button = new GameObject("Start Button");
        click = () => starter.StartText(button);
    }

    public static void Level1()
    {
        click = null;
        var janitor = new GameObject("Janitor");
        var move = janitor.AddComponent<Janitor_Movement>();
        var shooter = janitor.AddComponent<Janitor_Shooting>();
        janitor.AddComponent<CharacterController>();
        janitor.AddComponent<AudioSource>();
        janitor.AddComponent<Collider>().radius = 1f;
        move.anim = shooter.anim = janitor.AddComponent<Animator>();
        // Delays count down in scaled time before they are checked, so Sweep's 0 fires at the next
        // Animator Tick (the same frame when the trigger is set in an Update) and its second
        // StopMove about 0.6 s later.
        move.anim.clips["Shoot"] = new[] { (0.5f, "Shoot"), (1f, "ChangeCam") };
        move.anim.clips["Sweep"] = new[] { (0f, "StopMove"), (0.6f, "StopMove") };
        move.GFX = new GameObject("GFX").transform;
        move.GFX.parent = janitor.transform;
        shooter.janMove = move;
        // Bit 8 is the litter's layer below, and it is what OverlapSphereNonAlloc tests against.
        shooter.litterLayers = 1 << 8;
        shooter.shotClip = new AudioClip("Shot");

        var pivot = new GameObject("Camera Pivot").AddComponent<Janitor_Pivot>();
        pivot.transform.parent = janitor.transform;
        pivot.rotationSpeed = 1f;
        pivot.zoomSpeed = 20f;
        pivot.cam = new GameObject("Camera").AddComponent<CinemachineVirtualCamera>();
        pivot.cam.transform.parent = pivot.transform;
        pivot.cam.body = new CinemachineTransposer { m_FollowOffset = new Vector3(0, 3f, -8f) };

        var kids = new GameObject("Kids Handler").AddComponent<KidsHandler>();
        kids.closeUpCam = new GameObject("Close-up Camera");
        kids.closeUpCam.SetActive(false);
        // A prefab lies outside the scene and gets no Awake; only the two clones made at the end
        // are litter in play.
        var litter = new GameObject("Litter", true) { layer = 8 };
        litter.AddComponent<Litter>();
        litter.AddComponent<Collider>().radius = 0.3f;
        kids.dirtTypes = new[] { litter };
        kids.laughterTracks = new[] { new AudioClip("Laugh") };
        kids.tauntSound = new[] { new AudioClip("Taunt") };
        kids.kidDeathSound = new AudioClip("Death");

        var meter = new GameObject("Litter Meter").AddComponent<LitterHandler>();
        meter.fill = meter.gameObject.AddComponent<Image>();
        meter.percentage = meter.gameObject.AddComponent<TextMeshProUGUI>();
        meter.winScreen = new GameObject("Win Screen").AddComponent<Canvas>();
        meter.loseScreen = new GameObject("Lose Screen").AddComponent<Canvas>();
        meter.winScreen.enabled = meter.loseScreen.enabled = false;
        meter.nextLevel = "Title";

        foreach (var (x, z) in new[] { (4, 4), (16, 4), (4, 16), (16, 16) })
            new GameObject("Desk").AddComponent<Desk>().transform.position = new Vector3(x, 0, z);
        for (int i = 1; i <= 2; i++)
        {
            var kid = new GameObject("Kid " + i) { tag = "Kid" };
            // The kids stand at (10, 0, 10) and (12, 0, 10), with the default collider radius of
            // 0.5.
            kid.transform.position = new Vector3(8 + 2 * i, 0, 10);
            kid.AddComponent<NavMeshAgent>();
            kid.AddComponent<AudioSource>();
            kid.AddComponent<Collider>();
            var patrol = kid.AddComponent<Kid_Patrol>();
            patrol.anim = kid.AddComponent<Animator>();
            patrol.hidingDuration = 2f;
            patrol.deathEffect = new GameObject("Death Effect", true);
        }
        // Both clones are 2 from the janitor at the origin, beyond the 1 + 0.3 that Touch needs
        // for contact, so neither is touched at the start.
        Object.Instantiate(litter, new Vector3(2, 0, 0), Quaternion.identity);
        Object.Instantiate(litter, new Vector3(-2, 0, 0), Quaternion.identity);
    }
}
