/*
 * Drives the Level 5, Level 6 and End Credits scenes with input scripts and checks the music
 * parameters, post-processing volumes, cameras and scene changes as time passes. Each test loads
 * its scene once through Play and then continues with further Play calls that pass a null scene,
 * so engine time and state carry on from one script to the next. Effect pulls a single override
 * out of a named volume's profile so the assertions can follow its values while they animate.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

/// <summary>The late levels and the credits, through the Level 5, Level 6 and End Credits scenes.</summary>
public class LateLevelTests : GameTest
{
    /// <summary>
    /// Finds the Volume on the named object, which Find asserts exists, and returns the override of
    /// type T from its profile; TryGet leaves the result null when the profile has no such
    /// override.
    /// </summary>
    private static T Effect<T>(string _volume) where T : VolumeComponent
    {
        Find<Volume>(_volume).profile.TryGet(out T effect);
        return effect;
    }

    [Fact]
    public void TheChunkDrivesTheMusicAndItsCompletionEndsTheLevel()
    {
        // Clicking Start Work sets Work_Completed to 1 and raises the level 5 volume to weight
        // 0.7, with distortion, focal length and vignette inside the given ranges; two more
        // seconds push the distortion further negative, from about -0.5 to below -0.55.
        Play("Level 5", "wait 0.2\nclick Start Work\nwait 1.1");
        Assert.Equal(1, Parameter("Work_Completed"));
        Assert.Equal(0.7f, Find<Volume>("Level 5 Effects").weight);
        Assert.InRange(Effect<LensDistortion>("Level 5 Effects").intensity.value, -0.55f, -0.5f);
        Assert.InRange(Effect<DepthOfField>("Level 5 Effects").focalLength.value, 155f, 165f);
        Assert.InRange(Effect<Vignette>("Level 5 Effects").intensity.value, 0.74f, 0.75f);
        Play(null, "wait 2");
        Assert.InRange(Effect<LensDistortion>("Level 5 Effects").intensity.value, -0.6f, -0.55f);

        // One stroke across the chunk lifts Work_Progress only partway, between 0.2 and 0.5; the
        // fade out called next brings the volume weight to 0 within 2.1 seconds.
        Play(null, "drag 905 775 1020 775 0.2");
        Assert.InRange(Parameter("Work_Progress"), 0.2f, 0.5f);
        Find<Level5CinematicController>("Level 5 Effects").CallFadeOut();
        Play(null, "wait 2.1");
        Assert.Equal(0, Find<Volume>("Level 5 Effects").weight);

        // The second stroke finishes the chunk, so Work_Progress jumps to 100 and Work_Completed
        // to 2, and one more frame is enough for Level 6 to load.
        Play(null, "drag 905 810 1020 810 0.2\nframes 1");
        Assert.Equal(100, Parameter("Work_Progress"));
        Assert.Equal(2, Parameter("Work_Completed"));
        Assert.Equal("Level 6", Engine.SceneName);
    }

    [Fact]
    public void TheEndingTriggerZoomsBlacksOutAndLoadsTheCredits()
    {
        // Holding D for 1.6 seconds after the 4.2-second wait walks the player into the ending
        // trigger; five seconds later the main camera size, parallax field of view and exposure
        // are still between their start and end values.
        Play("Level 6", "wait 4.2\ndown D\nwait 1.6\nup D\nwait 5");
        Camera main = Find<Camera>("Main Camera");
        Camera parallax = Find<Camera>("Parallax Camera");
        Assert.InRange(main.orthographicSize, 6f, 9f);
        Assert.InRange(parallax.fieldOfView, 40f, 55f);
        Assert.InRange(Effect<ColorAdjustments>("Level 6 Effects").postExposure.value, -2f, -0.5f);

        // By 10.1 seconds the cameras and exposure settle at exactly 10, 35 and -2.5; ten more
        // seconds black out to -10 with the player's collider off, and the credits load within 2.1
        // seconds after that.
        Play(null, "wait 5.1");
        Assert.Equal(10, main.orthographicSize);
        Assert.Equal(35, parallax.fieldOfView);
        Assert.Equal(-2.5f, Effect<ColorAdjustments>("Level 6 Effects").postExposure.value);
        Play(null, "wait 10");
        Assert.Equal(-10, Effect<ColorAdjustments>("Level 6 Effects").postExposure.value);
        Assert.False(Find<PlayerManager>("Player").GetComponent<BoxCollider2D>().enabled);
        Play(null, "wait 2.1");
        Assert.Equal("End Credits", Engine.SceneName);
    }

    [Fact]
    public void TheCreditsShowTheSkipButtonAndSwapToTheMenu()
    {
        // The Skip button stays hidden for the first 1.9 seconds; once clicked, the menu loads
        // between 2.4 and 2.6 seconds later.
        Play("End Credits", "wait 1.9");
        Assert.False(Engine.Find("Skip").activeSelf);
        Play(null, "wait 0.2\nclick Skip\nwait 2.4");
        Assert.Equal("End Credits", Engine.SceneName);
        Play(null, "wait 0.2");
        Assert.Equal("Main Menu", Engine.SceneName);

        // Without a click, the credits move on to the menu by themselves between 9.9 and 10.1
        // seconds after loading.
        LoadScene("End Credits");
        Play(null, "wait 9.9");
        Assert.Equal("End Credits", Engine.SceneName);
        Play(null, "wait 0.2");
        Assert.Equal("Main Menu", Engine.SceneName);
    }
}
