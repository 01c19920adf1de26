/*
 * Plays the example level through Program's Start and Run, then checks the printed scene: Line
 * picks out one object's line and Numbers pulls the numbers from it. Every test begins with
 * Program.Start, which reloads scene 0 with the targets it names. A few tests also reach into the
 * live scene to call scripts directly or read positions.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the level that the example builds, with a player's clicks, detonations and waits, and
/// reads the scene it prints.
/// </summary>
public class GameTests
{
    [Fact]
    public void LevelStartShowsPatientZeroFadingAndLeashesTheCamera()
    {
        Program.Start("12,0");
        string patient = Line(Program.Run("wait 2.5"), "Patient0");
        Assert.Contains(" ring Zombie outline 1.00 ", patient);
        // The numbers on patient zero's line are x, z and the outline's r, g, b, so index 3 is the
        // green part, expected near half after 2.5 s.
        Assert.InRange(Numbers(patient)[3], 0.45f, 0.55f);
        // A click on the target moves the cursor but not patient zero: the camera stays on its leash.
        Program.Run("click 12 0");
        float[] camera = Numbers(Line(Program.Run("wait 1"), "camera"));
        // The camera line's numbers are x, y, z; x stays at 0 because patient zero did not move.
        Assert.Equal(0f, camera[0], 0.05f);
    }

    [Fact]
    public void ClickOnTheGroundSteersPatientZeroAndAClickOffItMovesNothing()
    {
        Program.Start("12,0");
        // The arrow line changes within the single frame that the click command runs.
        Assert.Contains("arrow 3.00 4.00 rotated", Program.Run("click 3 4"));
        Assert.StartsWith("Patient0 3.00 4.00 ", Line(Program.Run("wait 2"), "Patient0"));
        // 200 200 lies outside the ground box, which spans -50 to 50, so the ray hits nothing; 12
        // 0 hits the target's box above the ground.
        Program.Run("click 200 200");
        Program.Run("click 12 0");
        string scene = Program.Run("wait 1");
        Assert.StartsWith("Patient0 3.00 4.00 ", Line(scene, "Patient0"));
        Assert.Contains("arrow 3.00 4.00 rotated", scene);
    }

    [Fact]
    public void PatientZeroOutOfTimeDiesAndTheLevelReloads()
    {
        Program.Start("12,0");
        Assert.Contains(" DeathN", Line(Program.Run("wait 5.1"), "Patient0"));
        Assert.Contains(" DeathN", Line(Program.Run("wait 1.8"), "Patient0"));
        string scene = Program.Run("wait 0.3");
        Assert.StartsWith("scene 0", scene);
        // The reload replaces patient zero, so its new line carries no DeathN.
        Assert.DoesNotContain("DeathN", Line(scene, "Patient0"));
    }

    [Fact]
    public void DetonatingPatientZeroInfectsTargetsInRangeAndMakesTheFirstTheHost()
    {
        Program.Start("2,0", "4,3", "12,0");
        string scene = Program.Run("detonate");
        // Read straight after the detonate frame: the camera has left the height of 10 it started
        // at.
        Assert.NotEqual(10f, Camera.main.transform.position.y);
        Assert.Contains(" DeathE", Line(scene, "Patient0"));
        // A character line reads name, x, z, tag, state, then the ring and animator flags.
        Assert.Contains(" Target host ring Zombie", Line(scene, "Target 2,0"));
        Assert.Contains(" Target infected", Line(scene, "Target 4,3"));
        Assert.Contains(" Target healthy", Line(scene, "Target 12,0"));
        float[] camera = Numbers(Line(Program.Run("wait 2"), "camera"));
        Assert.Equal(2f, camera[0], 0.1f);
    }

    [Fact]
    public void ABlastThatInfectsNoOneReloadsTheLevel()
    {
        Program.Start("12,0");
        Program.Run("detonate");
        Assert.Contains(" DeathE", Line(Program.Run("wait 1.9"), "Patient0"));
        Assert.DoesNotContain("DeathE", Line(Program.Run("wait 0.2"), "Patient0"));

        // A host's blast that infects no one while the host before it still lies in the scene.
        Program.Start("2,0", "6,0", "30,0");
        Program.Run("detonate");
        Program.Run("click 7 0");
        Program.Run("wait 3.4");
        Program.Run("detonate");
        Program.Run("detonate");
        Assert.Contains(" healthy", Line(Program.Run("wait 2.1"), "Target 2,0"));
    }

    [Fact]
    public void ClickOnTheGroundSteersTheHost()
    {
        Program.Start("2,0", "12,0");
        Program.Run("detonate");
        Assert.Contains("arrow 5.00 0.00 rotated", Program.Run("click 5 0"));
        Assert.StartsWith("Target 2,0 5.00 0.00 Target host", Line(Program.Run("wait 1.5"), "Target 2,0"));
    }

    [Fact]
    public void DetonatingTheHostBurstsItAndMakesTheNextHost()
    {
        Program.Start("2,0", "6,0", "12,0", "30,0");
        Program.Run("detonate");
        Program.Run("click 7 0");
        Program.Run("wait 3.4");
        string scene = Program.Run("detonate");
        // The first host's tag no longer reads Target here.
        Assert.Contains(" Character infected Zombie DeathE", Line(scene, "Target 2,0"));
        Assert.Contains(" Target host ring Zombie", Line(scene, "Target 6,0"));
        Assert.Contains(" Target infected", Line(scene, "Target 12,0"));
        Assert.Contains(" Target healthy", Line(scene, "Target 30,0"));
    }

    [Fact]
    public void HealthyTargetsRoamNearWhereTheyStand()
    {
        Program.Start("12,0");
        Program.Run("wait 3");
        Vector3 position = ((Target)Object.FindObjectOfType(typeof(Target))).transform.position;
        // The lower bound needs the target to have moved at all; the upper keeps it within half a
        // unit of 12, 0.
        Assert.InRange(Vector3.Distance(position, new Vector3(12, 0, 0)), 0.0001f, 0.5f);
    }

    [Fact]
    public void InfectedTargetsCountDownDieAndAreRemoved()
    {
        // 4,0, infected by patient zero, is made the host by the next blast and dies while 9,0 is
        // still infected: it is removed as the level plays on, with the camera on its leash.
        Program.Start("2,0", "4,0", "9,0", "30,0");
        Program.Run("detonate");
        Program.Run("click 6 0");
        Program.Run("wait 3.4");
        Program.Run("detonate");
        Assert.Contains(" Target infected Zombie DeathN outline 1.00 0.00 0.00", Line(Program.Run("wait 1.7"), "Target 4,0"));
        // Line gives null once the target is destroyed, because Scene skips destroyed characters.
        Assert.Null(Line(Program.Run("wait 3.3"), "Target 4,0"));
    }

    [Fact]
    public void InfectingTheLastHealthyTargetLoadsTheNextLevel()
    {
        Program.Start("2,0");
        // The scene change takes effect at the end of the detonate frame, so the scene Run prints
        // is already scene 1.
        Assert.StartsWith("scene 1", Program.Run("detonate"));
    }

    [Fact]
    public void CameraWithNoLeashDriftsTowardTheGroundUnderTheCursor()
    {
        Program.Start("12,0");
        Program.Run("detonate");
        Program.Run("click -5 0");
        float[] camera = Numbers(Line(Program.Run("wait 1.5"), "camera"));
        Assert.Equal(-5f, camera[0], 0.05f);
        // -6 matches the z of the offset Build gives the camera, over ground z 0.
        Assert.Equal(-6f, camera[2], 0.05f);
    }

    [Fact]
    public void TitleShowsFunkyForFourSecondsThenFades()
    {
        Program.Start("12,0");
        Assert.Contains("title FUNKY shown alpha 1.00", Program.Run("wait 3.8"));
        string title = Line(Program.Run("wait 0.4"), "title");
        Assert.StartsWith("title FUNKY hidden", title);
        // The alpha is the only number on the title line.
        Assert.True(Numbers(title)[0] < 1f);
    }

    [Fact]
    public void ChainBreaksWhenAHostDiesOrBurstsWithNoOneLeftInfected()
    {
        Program.Start("2,0", "12,0");
        Program.Run("detonate");
        Assert.Contains(" host", Line(Program.Run("wait 2.5"), "Target 2,0"));
        Assert.Contains(" DeathN", Line(Program.Run("wait 2.7"), "Target 2,0"));
        Assert.Contains(" healthy", Line(Program.Run("wait 2.1"), "Target 2,0"));

        Program.Start("2,0", "30,0");
        Program.Run("detonate");
        Program.Run("wait 3.4");
        Program.Run("detonate");
        Assert.Contains(" DeathE", Line(Program.Run("wait 1.9"), "Target 2,0"));
        Assert.Contains(" healthy", Line(Program.Run("wait 0.2"), "Target 2,0"));

        // The host and the last infected target die in the same frame.
        Program.Start("2,0", "4,3", "12,0");
        Program.Run("detonate");
        Assert.Contains(" healthy", Line(Program.Run("wait 7.3"), "Target 4,3"));
    }

    [Fact]
    public void AHostCaughtInABlastKeepsControl()
    {
        Program.Start("2,0", "12,0");
        Program.Run("detonate");
        // FindObjectOfType gives the first Target built, the one at 2,0.
        Target host = (Target)Object.FindObjectOfType(typeof(Target));
        host.InBlast();
        Assert.Contains(" Target host ring Zombie", Program.Run("wait 0.1"));
    }

    [Fact]
    public void ASecondShakeDoesNotExtendTheFirst()
    {
        Program.Start("12,0");
        CameraFollow follow = Camera.main.GetComponent<CameraFollow>();
        follow.speed = 0;
        Vector3 start = Camera.main.transform.position;
        follow.Shake();
        Program.Run("wait 0.3");
        Assert.NotEqual(start, Camera.main.transform.position);
        follow.Shake();
        Program.Run("wait 0.3");
        Vector3 settled = Camera.main.transform.position;
        Program.Run("wait 0.1");
        // No position change is allowed between the last two reads: 0.6 s after the first shake
        // the camera has settled, although the second shake came at 0.3 s.
        Assert.Equal(settled, Camera.main.transform.position);
    }

    /// <summary>
    /// The line of the printed scene that starts with the name; null when it is gone.
    /// </summary>
    static string Line(string scene, string name)
    {
        // Trimming drops a carriage return that AppendLine may leave, and the name must be
        // followed by a space, so "Target 2,0" does not match a line for "Target 2,05".
        return scene.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " "));
    }

    static float[] Numbers(string line)
    {
        float n = 0;
        // TryParse writes each number into n inside Where, and Select reads it for the same word,
        // because LINQ runs both steps one word at a time: "title FUNKY hidden alpha 0.73" gives
        // [0.73].
        return line.Split(' ').Where(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out n)).Select(w => n).ToArray();
    }
}
