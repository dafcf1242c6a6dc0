/*
 * Plays the Main Menu scene to check how its pages fade, when their buttons accept input, where
 * settings go and how they persist, which scenes the buttons load, and which menu sounds play.
 * Alpha, Active and Interactable read the state of a named UI object, each relying on Find or
 * Engine.Find to locate it. The settings test resets the engine partway through on the same
 * preferences file, which acts as a second run of the game.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Pages, settings, scene changes and UI sounds, through the Main Menu scene.</summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Alpha of the Graphic on the named object; Interactable reads its Selectable in the same way.
    /// </summary>
    private static float Alpha(string _name) => Find<Graphic>(_name).color.a;
    private static bool Active(string _name) => Engine.Find(_name).activeInHierarchy;
    private static bool Interactable(string _name) => Find<Selectable>(_name).interactable;

    [Fact]
    public void PagesFadeInAndOutAndTheirButtonsWaitForTheFade()
    {
        // Half a second in, the menu panel is partway through its fade in, and its buttons stay
        // locked until the fade ends.
        Play("Main Menu", "wait 0.5");
        Assert.InRange(Alpha("Menu Panel"), 0.3f, 0.7f);
        Assert.False(Interactable("Poem"));

        // During the cross-fade to the poem page both pages are half visible and neither page's
        // buttons respond; once it completes, the poem page is fully opaque and the menu panel is
        // switched off.
        Play(null, "wait 0.6\nclick Poem\nwait 0.5");
        Assert.False(Interactable("Play"));
        Assert.False(Interactable("Poem Back"));
        Assert.InRange(Alpha("Poem Panel"), 0.3f, 0.7f);
        Assert.InRange(Alpha("Menu Panel"), 0.3f, 0.7f);
        Assert.False(Active("Hidden"));

        Play(null, "wait 0.6");
        Assert.True(Interactable("Poem Back"));
        Assert.Equal(1, Alpha("Poem Panel"));
        Assert.False(Active("Menu Panel"));

        // Going back restores the menu, along with the Hidden button the poem page had hidden.
        Play(null, "click Poem Back\nwait 1.1");
        Assert.False(Active("Poem Panel"));
        Assert.True(Active("Hidden") && Active("Menu Panel") && Interactable("Controls"));
    }

    [Fact]
    public void RequestsDuringAFadeAreIgnoredAndCreditsHideTheTitle()
    {
        // Hidden is clicked five frames in, while the opening fade still runs, so the request is
        // dropped and its page never opens.
        Play("Main Menu", "frames 5\nclick Hidden\nwait 1.1");
        Assert.False(Active("Hidden Page Panel"));

        // The credits page hides the title while it is open, and returning brings the title back
        // fully opaque.
        Play(null, "click Credits\nwait 1.6");
        Assert.True(Active("Credits Page Panel"));
        Assert.False(Active("Title"));

        Play(null, "click Credits Page Back\nwait 1.6");
        Assert.True(Active("Title"));
        Assert.Equal(1, Alpha("Title"));
    }

    [Fact]
    public void SettingsReachTheBusesAndTheFilterAndComeBackNextRun()
    {
        // The first run writes default settings, with a master volume of 1, into the Settings
        // preference as JSON.
        Play("Main Menu", "frames 1");
        Assert.Contains("\"masterVolume\":1", PlayerPrefs.GetString("Settings"));

        // Each slider writes straight to its FMOD bus, and a gamma of 1.5 gives a colour filter
        // channel of 2 to the power 0.5, about 1.4142.
        Play(null, "wait 1.1\nclick Settings\nwait 1.1\nslide Master 0.3\nslide Music 0.4\nslide SFX 0.6\nslide Gamma 1.5");
        Assert.Equal(0.3f, FMODUnity.RuntimeManager.BusVolume("bus:/Master"));
        Assert.Equal(0.4f, FMODUnity.RuntimeManager.BusVolume("bus:/Master/MX"));
        Assert.Equal(0.6f, FMODUnity.RuntimeManager.BusVolume("bus:/Master/SFX"));
        Assets.GammaProfile.TryGet(out UnityEngine.Rendering.Universal.ColorAdjustments filter);
        Assert.Equal(Mathf.Pow(2, 0.5f), filter.colorFilter.value.r, 4);

        // Quitting requests a quit and leaves the music volume saved. Resetting the engine and
        // running Setup again on the same file acts as a new run, which loads the sliders, the bus
        // volume and the gamma filter back from it.
        Play(null, "click Settings Back\nwait 1.1\nclick Quit\nwait 1.1");
        Assert.True(Engine.QuitRequested);
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
        Assert.Contains("\"musicVolume\":0.4", PlayerPrefs.GetString("Settings"));
        Program.Setup();
        Play("Main Menu", "frames 1");
        Assert.Equal(0.4f, Find<Slider>("Music").value);
        Assert.Equal(1.5f, Find<Slider>("Gamma").value, 4);
        Assert.Equal(0.6f, FMODUnity.RuntimeManager.BusVolume("bus:/Master/SFX"));
        Assets.GammaProfile.TryGet(out filter);
        Assert.Equal(Mathf.Pow(2, 0.5f), filter.colorFilter.value.g, 4);
    }

    [Fact]
    public void PlayAndEndCreditsLoadTheirScenesAfterTheFade()
    {
        // Play waits for the fade before loading: the tutorial level appears only between 0.9 and
        // 1.1 seconds after the click, with one FadeToBlack trigger, and End Credits loads the
        // same way.
        Play("Main Menu", "wait 1.1\nclick Play\nwait 0.9");
        Assert.Equal("Main Menu", Engine.SceneName);
        Play(null, "wait 0.2");
        Assert.Equal("Level TUT", Engine.SceneName);
        Assert.Equal(1, Count("trigger FadeToBlack"));

        LoadScene("Main Menu");
        Play(null, "wait 1.1\nclick End Credits\nwait 1.1");
        Assert.Equal("End Credits", Engine.SceneName);
    }

    [Fact]
    public void ButtonsAndSlidersPlayTheirSounds()
    {
        // Hovering and clicking each play their menu sound once; the Play button carries two
        // emitters.
        Play("Main Menu", "wait 1.1\nhover Play\nclick Controls");
        Assert.Equal(2, Find<Button>("Play").GetComponents<FMODUnity.StudioEventEmitter>().Length);
        Assert.Equal(1, Count("FMOD play event:/Main Menu/SFX_Menu_Highlight"));
        Assert.Equal(1, Count("FMOD play event:/Main Menu/SFX_Menu_Select"));

        // Moving a slider leaves exactly these five last log lines: the hold sound starts, the bus
        // takes the new volume, then the release sound plays and the hold sound stops.
        Play(null, "wait 1.1\nclick Controls Back\nwait 1.1\nclick Settings\nwait 1.1\nslide SFX 0.2");
        Assert.Equal(new[] { "> slide SFX 0.2", "FMOD play event:/Main Menu/SFX_Menu_Slider_Hold", "FMOD bus bus:/Master/SFX: volume 0.20",
            "FMOD play event:/Main Menu/SFX_Menu_Slider_Release", "FMOD stop event:/Main Menu/SFX_Menu_Slider_Hold" },
            Engine.Output.GetRange(Engine.Output.Count - 5, 5));

        // A third emitter on a button goes at start; the button's own two stay and play.
        Engine.RegisterScene("Three Emitters", () => Build.Button("Extra", null).gameObject.AddComponent<FMODUnity.StudioEventEmitter>());
        Play("Three Emitters", "frames 2\nhover Extra");
        Assert.Equal(2, Find<Button>("Extra").GetComponents<FMODUnity.StudioEventEmitter>().Length);
        // The count of 2 includes the highlight from the earlier Play in this test, since the
        // output log is still the same one.
        Assert.Equal(2, Count("FMOD play event:/Main Menu/SFX_Menu_Highlight"));
    }
}
