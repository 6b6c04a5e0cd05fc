/*
 * xUnit tests that play the game through Game.Start and Game.Play, the same entry points that
 * standard input uses, and read the resulting state back with FindObjectOfType. All engine, input
 * and time state is static and shared, so test parallelization is turned off. Every test begins
 * with Game.Start, whose scene load destroys whatever an earlier test left. Timings in the asserts
 * count frames of 0.02 s, so a line of "0.5" runs 25 of them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game played through the scenes that example/ builds, with the input lines a player gives it.
public class PlayTests
{
    static T Find<T>() => Object.FindObjectOfType<T>();
    /// <summary>
    /// This is looked up on every read, so after a scene reload it shows the new meter.
    /// </summary>
    static string Meter => Find<LitterHandler>().percentage.text;
    static Kid_Patrol[] Kids => Object.FindObjectsOfType<Kid_Patrol>();

    [Fact]
    public void TitleScreen()
    {
        Game.Start("Title");
        var hints = Find<GameStarter>().hints;
        // 0.2 s at the delayChar of 0.05 set in Game.Title is expected to show the first 4
        // characters.
        Game.Play("0.2 click");
        Assert.True(hints.activeSelf);
        Assert.Equal("The ", Find<TextMeshPro>().text);
        Game.Play("0.2 escape");
        Assert.StartsWith("Sw", Find<TextMeshPro>().text);
        Game.Play("2");
        Assert.Equal("Sweep it up.", Find<TextMeshPro>().text);
        // Each line is one frame with space down; a load that is asked for happens at the end of
        // that frame.
        Game.Play("0.02 space");
        Game.Play("0.02 space");
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Walking()
    {
        Game.Start("Level 1");
        var janitor = Find<Janitor_Movement>();
        Game.Play("0.5 Horizontal=1");
        // 25 frames put the janitor at 3.5, an average of 7 units a second; with shift he goes
        // 5.75 further in 0.5 s, or 11.5 a second, which is the value read from the velocity
        // parameter.
        Assert.Equal(3.5f, janitor.transform.position.x, 0.01f);
        Assert.True(janitor.GFX.eulerAngles.y > 45);
        Game.Play("0.5 Horizontal=1 left shift");
        Assert.Equal(9.25f, janitor.transform.position.x, 0.01f);
        Assert.Equal(11.5f, janitor.anim.values["velocity"]);
        janitor.transform.position = new Vector3(0, 1, 0);
        Game.Play("0.1");
        Assert.Equal(0.8f, janitor.transform.position.y, 0.01f);
    }

    [Fact]
    public void Camera()
    {
        Game.Start("Level 1");
        var pivot = Find<Janitor_Pivot>();
        var offset = pivot.cam.GetCinemachineComponent<Cinemachine.CinemachineTransposer>();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Null(pivot.transform.parent ?? pivot.cam.transform.parent);
        Game.Play("0.5 right");
        Assert.Equal(53.5f, pivot.transform.eulerAngles.y, 0.01f);
        Game.Play("1 Mouse_ScrollWheel=-1");
        Assert.Equal((-10.8f, 5.5f), (offset.m_FollowOffset.z, offset.m_FollowOffset.y));
    }

    [Fact]
    public void LitterMeter()
    {
        Game.Start("Level 1");
        Assert.Equal("10%", Meter);
        Assert.Equal(0.1f, Find<LitterHandler>().fill.fillAmount);
    }

    [Fact]
    public void SweepingAndWinning()
    {
        Game.Start("Level 1");
        // 0.3 s at 7 a second brings the janitor to about x = 2.1, onto the litter clone at x = 2;
        // the 0.6 s back to the left covers 4.2 and reaches the clone at -2.
        Game.Play("0.3 Horizontal=1");
        Game.Play("0.1 e");
        Assert.Equal(("5%", 1, false), (Meter, Object.FindObjectsOfType<Litter>().Length, Find<Janitor_Movement>().canMove));
        Game.Play("0.7");
        Game.Play("0.6 Horizontal=-1");
        Game.Play("0.1 e");
        Assert.Equal("0%", Meter);
        Assert.True(Find<LitterHandler>().winScreen.enabled);
        Game.Play("3.1");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void KidsAndLosing()
    {
        Game.Start("Level 1");
        var meter = Find<LitterHandler>();
        Game.Play("6");
        Assert.Contains(Object.FindObjectsOfType<Desk>(), d => d.occupied && Kids.Any(k => Vector3.Distance(k.transform.position, d.transform.position) < 1.6f));
        Assert.NotEqual("10%", Meter);
        for (int i = 0; i < 200 && !meter.loseScreen.enabled; i++) Game.Play("1");
        Assert.True(meter.loseScreen.enabled && int.Parse(Meter.TrimEnd('%')) >= 100);
        Game.Play("3.5");
        Assert.NotSame(meter, Find<LitterHandler>());
        Assert.Equal("10%", Meter);
        Object.Destroy(Kids[1].gameObject);
        KidsHandler.instance.hidingSpots = new HidingSpot[] { Find<Desk>() };
        // The step must finish within 9 seconds of real time once only one kid and one desk are
        // left.
        Assert.True(System.Threading.Tasks.Task.Run(() => Game.Play("12")).Wait(9000));
    }

    [Fact]
    public void CatchingAKid()
    {
        Game.Start("Level 1");
        var janitor = Find<Janitor_Movement>();
        Object.Destroy(Kids[1].gameObject);
        var kid = Kids[0];
        Game.Play("2.1");
        // (1, 0, 0) is 1 from the origin where the janitor starts, which is within his radius of 1
        // plus the kid's 0.5, so the next frame's Touch brings them into contact.
        kid.transform.position = new Vector3(1, 0, 0);
        Game.Play("0.02");
        Assert.True(KidsHandler.instance.closeUpCam.activeSelf);
        Assert.Equal((0.75f, false), (Time.timeScale, janitor.canMove));
        Assert.InRange(janitor.transform.eulerAngles.y, 80, 100);
        Game.Play("0.7");
        Assert.True(kid.agent.isStopped);
        Assert.False(kid.GetComponent<Collider>().enabled);
        Game.Play("0.7");
        Assert.Equal((false, 1f, true), (KidsHandler.instance.closeUpCam.activeSelf, Time.timeScale, janitor.canMove));
        string meter = Meter;
        Game.Play("8");
        Assert.Equal(meter, Meter);
    }

    [Fact]
    public void NothingHappensOutOfReachOrWhileTheJanitorCantMove()
    {
        Game.Start("Level 1");
        var janitor = Find<Janitor_Movement>();
        Game.Play("0.1 e");
        // The e pressed at the origin was 2 from each litter clone; moving onto a clone afterward
        // is expected to sweep nothing either.
        janitor.transform.position = new Vector3(2, 0, 0);
        Game.Play("0.02");
        Assert.Equal(("10%", true, false), (Meter, janitor.canMove, KidsHandler.instance.closeUpCam.activeSelf));
        janitor.canMove = false;
        Game.Play("0.1 e");
        Kids[0].transform.position = janitor.transform.position;
        Game.Play("0.02");
        Assert.Equal(("10%", false, 2), (Meter, KidsHandler.instance.closeUpCam.activeSelf, Kids.Count(k => k.GetComponent<Collider>().enabled)));
    }

    [Fact]
    public void HidingSpotsAndSounds()
    {
        Game.Start("Level 1");
        var desks = Object.FindObjectsOfType<Desk>();
        var kid = Kids[0].agent;
        Assert.True(desks[0].Hide(kid) && desks[1].Hide(kid) && desks[2].Hide(kid));
        Assert.False(desks[0].Hide(Kids[1].agent));
        // Desks come back in creation order, so with the first three occupied the only free one is
        // the fourth, at (16, 0, 16).
        Assert.Same(desks[3], KidsHandler.instance.newHidingSpot());
        KidsHandler.instance.tauntSound = new AudioClip[0];
        // With no taunt sounds, the first laughter track is expected instead.
        Assert.Same(KidsHandler.instance.laughterTracks[0], KidsHandler.instance.randomTaunt());
    }
}
