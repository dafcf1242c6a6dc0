/*
 * Exercises the level rig through Level 1, Level 4 and Level TUT: player movement and the
 * following camera, the conversation trigger and its buttons, the countdown timer, the exit
 * trigger and end screen, pausing, scene changes and music fades. Tests mix input scripts with
 * direct calls on the GameplayManagerSO asset, which lets them reach states such as finished work,
 * locked movement or an open end screen without playing up to them. Two tests build small scenes
 * in code through Engine.RegisterScene to check cases the real scenes don't hold. WalkToNPC is
 * public because the painting tests reuse the same walk into the conversation.
 */
using System.Linq;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level rig and its parts, through the Level 1, Level 4 and Level TUT scenes.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Centres the mouse, holds D for 1.6 seconds and then waits five frames so the trigger's
    /// reaction has shown; the tests that use it first wait 4.2 seconds after loading.
    /// </summary>
    public const string WalkToNPC = "mouse 960 540\ndown D\nwait 1.6\nup D\nframes 5\n";

    /// <summary>
    /// The GameplayManagerSO asset from Assets; tests call it directly to force game states and
    /// read back what the scene registered with it.
    /// </summary>
    protected static GameplayManagerSO Manager => Assets.Manager;
    /// <summary>
    /// Reads activeInHierarchy, so an object under an inactive parent counts as inactive; if
    /// Engine.Find returns null this throws instead of asserting.
    /// </summary>
    private static bool Active(string _name) => Engine.Find(_name).activeInHierarchy;

    [Fact]
    public void WalkingMovesThePlayerAndTheCameraFollowsAndBobs()
    {
        // Ten frames of D move the player exactly 0.5, which is 0.05 per frame, while the camera
        // rig trails behind between 0.1 and 0.5.
        Play("Level 1", "mouse 960 540\ndown D\nframes 10\nup D\nframes 1");
        Transform player = Engine.Find("Player").transform;
        Assert.Equal(0.5f, player.position.x, 4);
        Transform rig = Engine.Find("Camera Rig").transform;
        Assert.InRange(rig.position.x, 0.1f, 0.5f);

        // With shift and D held for 4.6 seconds the rig bobs away from y = 0, footsteps play, and
        // the player has taken 229 more steps of 0.05, ending at 0.5 + 11.45 = 11.95.
        Play(null, "down LeftShift\ndown D\nwait 4.6");
        Assert.NotEqual(0, rig.position.y);
        Assert.Equal(0.5f + 229 * 0.05f, player.position.x, 3);
        Assert.True(Count("FMOD play event:/Player/Footsteps") > 0);

        // The camera leans toward a cursor outside the dead zone, and no more once movement locks.
        Play(null, "up D\nup LeftShift\nwait 2\nmouse 1900 540\nwait 2");
        // With the cursor at the right edge the rig sits between 0.9 and 1 ahead of the player.
        Assert.InRange(rig.position.x - player.position.x, 0.9f, 1f);
        // After locking movement through the manager, the player stays at 0.5 + 230 × 0.05 = 12.0
        // and the rig centres on the player even with the cursor at the far left.
        Manager.SetPlayerMovementState(false);
        Play(null, "frames 10\nmouse 20 540\nwait 2");
        Assert.Equal(0.5f + 230 * 0.05f, player.position.x, 3);
        Assert.InRange(rig.position.x - player.position.x, -0.01f, 0.01f);
    }

    [Fact]
    public void TheTriggerShowsTheButtonsAndStartOpensTheConversation()
    {
        // Reaching the NPC shows both the Start and Exit conversation buttons.
        Play("Level 1", "wait 4.2\n" + WalkToNPC);
        Assert.True(Active("Convo Start") && Active("Convo Exit"));

        // Start opens Conversation 1 and hides itself, turns the clock red, sets the timer's
        // timeMulti to 2 and switches off the player's collider.
        Play(null, "click Convo Start\nframes 2");
        Assert.True(Active("Conversation 1"));
        Assert.False(Active("Convo Start"));
        Assert.True(Find<TextMeshProUGUI>("Clock").color == Color.red);
        Assert.Equal(2f, Field(Find<Timer>("Timer"), "timeMulti"));
        Assert.False(Find<PlayerManager>("Player").GetComponent<BoxCollider2D>().enabled);

        // Leaving the conversation through the manager undoes each of those changes; walking left
        // for a second then takes the player out of the trigger, which hides the Start button
        // again.
        Manager.OutOfConversation();
        Play(null, "frames 2");
        Assert.Equal(1f, Field(Find<Timer>("Timer"), "timeMulti"));
        Assert.True(Find<TextMeshProUGUI>("Clock").color == Color.black);
        Assert.True(Active("Convo Start"));
        Play(null, "down A\nwait 1\nup A\nframes 2");
        Assert.False(Active("Convo Start"));
    }

    [Fact]
    public void WhichConversationOpensFollowsTheWorkAndTheFirstConversation()
    {
        // Which conversation opens depends on the manager's progress: finishing the work alone
        // still gives Conversation 1, and only FinishedConvoOne moves it on to Conversation 2.
        // Conversation 1 is switched off by hand in between so the next activation can be seen.
        Play("Level 1", "frames 1");
        Manager.ActivateCurrentConversation();
        Assert.True(Active("Conversation 1"));

        Engine.Find("Conversation 1").SetActive(false);
        Manager.FinishedWork();
        Manager.ActivateCurrentConversation();
        Assert.True(Active("Conversation 1"));
        Assert.False(Active("Conversation 2"));

        Manager.FinishedConvoOne();
        Manager.ActivateCurrentConversation();
        Assert.True(Active("Conversation 2"));
    }

    [Fact]
    public void TheTimerCountsDownTicksFromTheWarningTimeAndEndsRed()
    {
        // LoadScene without playing lets the warning time be set before the timer's first frame.
        LoadScene("Level 1");
        Find<Timer>("Timer").Set("warningTime", new Vector2(2, 29));
        // Level 1's clock already reads 02 : 29 after 0.9 seconds, yet no tick has played; within
        // the next 0.2 seconds the tick starts once and IsCallingTickEvent stays set.
        Play(null, "wait 0.9");
        Assert.Equal("02 : 29", Find<TextMeshProUGUI>("Clock").text);
        Assert.Equal(0, Count("FMOD play event:/UI/Timer_Tick"));

        Play(null, "wait 0.2");
        Assert.Equal(1, Count("FMOD play event:/UI/Timer_Tick"));
        Assert.True(Find<Timer>("Timer").IsCallingTickEvent);

        // Cutting totalSeconds to 1 runs the clock out within 1.1 seconds: the timer disables
        // itself, the background and arrow turn red, and Timer_End plays while the tick stops,
        // once each.
        Find<Timer>("Timer").Set("totalSeconds", 1f);
        Play(null, "wait 1.1");
        Timer timer = Find<Timer>("Timer");
        Assert.False(timer.enabled);
        Assert.True(Find<Image>("Timer Background").color == Color.red && Find<Image>("Arrow 2").color == Color.red);
        Assert.Equal(1, Count("FMOD play event:/UI/Timer_End"));
        Assert.Equal(1, Count("FMOD stop event:/UI/Timer_Tick"));
    }

    [Fact]
    public void ALevelWithoutAnExitTriggerStillRegistersItsButtons()
    {
        // Builds a scene whose TriggerManager has a conversation trigger but no exit trigger, then
        // checks that both buttons still reach the manager and that the missing trigger is
        // reported with one log line and no error.
        Engine.RegisterScene("No Exit", () =>
        {
            Button start = Build.Button("Convo Start", null);
            Button exit = Build.Button("Convo Exit", null);
            Build.Add<TriggerManager>("Trigger Manager").Set("gameplaySO", Manager).Set("convoStartButton", start)
                .Set("convoExitButton", exit).Set("conversationTrigger", Build.Add<EventPlayerTrigger>("Conversation Trigger"));
        });
        Play("No Exit", "frames 1");
        Assert.Same(Find<Button>("Convo Exit"), Manager.ConvoExitButton);
        Assert.Same(Find<Button>("Convo Start"), Field(Manager, "convoStartButton"));
        Assert.Equal(1, Count("Exit Trigger is null please set"));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void LevelOverFreezesTheClockAndReturnsTheTimeLeft()
    {
        // After one second LevelOver returns about 149 seconds left; a second call a second later
        // returns the same value, so the first call stopped the clock.
        Play("Level 1", "wait 1");
        float left = Find<Timer>("Timer").LevelOver();
        Play(null, "wait 1");
        Assert.Equal(149f, left, 1);
        Assert.Equal(left, Find<Timer>("Timer").LevelOver());
    }

    [Fact]
    public void TheExitTriggerShowsSuccessOrFailure()
    {
        // Moving the exit trigger to the origin, where the player still stands, ends the level
        // with time left: the end screen shows green success text, the success and email sounds
        // and the trigger log each appear once, the trail goes off and the tick stops.
        Play("Level 1", "wait 1");
        Engine.Find("Exit Trigger").transform.position = Vector3.zero;
        Manager.ActivateSceneExitTrigger();
        Play(null, "wait 2");
        TextMeshProUGUI result = Find<TextMeshProUGUI>("Job Result");
        Assert.True(Active("End Screen"));
        Assert.Equal("Job done", result.text);
        Assert.True(result.color == Color.green);
        Assert.Equal(1, Count("trigger Enabled"));
        Assert.Equal(1, Count("FMOD play event:/UI/Work_Success"));
        Assert.Equal(1, Count("FMOD play event:/UI/Email"));
        Assert.False(Find<TrailRenderer>("Trail").enabled);
        Assert.Equal(1, Count("FMOD stop event:/UI/Timer_Tick"));

        // With totalSeconds at 0, CheckTime turns the same text into the red failure message.
        Find<Timer>("Timer").Set("totalSeconds", 0f);
        Find<EndScreenManager>("End Screen").CheckTime();
        Assert.Equal("Job failed", result.text);
        Assert.True(result.color == Color.red);
    }

    [Fact]
    public void EscapePausesAndResumesAndQuitLoadsTheMenu()
    {
        // Escape after the 4.2-second start sets the time scale to 0 and isPaused to 1, hides the
        // trail, turns off painting and the player's collider, and shows the pause page.
        Play("Level 1", "wait 4.2\npress Escape\nframes 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Parameter("isPaused"));
        Assert.False(Active("Trail"));
        Assert.False(Find<ImageManager>("Work").enabled);
        Assert.False(Find<PlayerManager>("Player").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Active("Continue") && Active("Darkness"));

        // A second Escape reverses each of these.
        Play(null, "press Escape\nframes 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Parameter("isPaused"));
        Assert.True(Active("Trail"));
        Assert.True(Find<PlayerManager>("Player").GetComponent<BoxCollider2D>().enabled);

        // Quitting from the pause menu loads the menu with the time scale back at 1, so the frozen
        // scale doesn't carry into the menu.
        Play(null, "click Pause\nclick Quit To Menu\nframes 1");
        Assert.Equal("Main Menu", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResumingKeepsMovementOffWhileDrawing()
    {
        // Pausing while drawing and then pressing Continue keeps the collider off and the work
        // enabled.
        Play("Level 1", "wait 4.2");
        Manager.SetDrawingState(true);
        Play(null, "click Pause\nclick Continue\nframes 1");
        Assert.False(Find<PlayerManager>("Player").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Find<ImageManager>("Work").enabled);
    }

    [Fact]
    public void FadeInShowsThePauseMenuAndNextLoadsTheNextScene()
    {
        // Play from the menu reaches Level TUT; the DDOL and GammaDDOL objects found on the way
        // are kept for comparison after the return to the menu.
        Play("Main Menu", "frames 1");
        GameObject ddol = Engine.Find("DDOL");
        Play(null, "wait 1.1\nclick Play\nwait 1.1");
        Assert.Equal("Level TUT", Engine.SceneName);
        GameObject gamma = Engine.Find("GammaDDOL");

        // Level 1 sets Unity_Level to 1 and shows the pause menu page only between 3.9 and 4.1
        // seconds after loading.
        LoadScene("Level 1");
        Play(null, "wait 3.9");
        Assert.Equal(1, Parameter("Unity_Level"));
        Assert.False(Active("Pause Menu"));
        Play(null, "wait 0.2");
        Assert.True(Active("Pause Menu"));

        // Next on the end screen loads Level 4 between 0.9 and 1.1 seconds after the click.
        Manager.ActiveEndScreen();
        Play(null, "click Next\nwait 0.9");
        Assert.Equal("Level 1", Engine.SceneName);
        Play(null, "wait 0.2");
        Assert.Equal("Level 4", Engine.SceneName);

        // Back at the menu the manager's scene references are null, while both persistent objects
        // survive and GammaDDOL is still the same instance rather than a second copy.
        LoadScene("Main Menu");
        Play(null, "frames 2");
        Assert.Null(Field(Manager, "npcAnimator"));
        Assert.Null(Field(Manager, "convoStartButton"));
        Assert.True(gamma != null && ddol != null);
        Assert.Same(gamma, Engine.Find("GammaDDOL"));
    }

    [Fact]
    public void Level5DelayedCallWaitsInScaledTimeAndStopsWithItsObject()
    {
        // Builds a scene that holds only a SceneSwapper aimed at Sandbox.
        Engine.RegisterScene("Swap", () => Build.Add<SceneSwapper>("Swapper").SceneName = "Sandbox");
        Play("Swap", "frames 1");
        SceneSwapper swapper = Find<SceneSwapper>("Swapper");

        // With the time scale at 0, the one-second delay doesn't pass during two seconds of play;
        // once the scale is 1 it fires after 0.98 seconds plus one frame.
        Time.timeScale = 0;
        swapper.Level5DelayedCall(1);
        Play(null, "wait 2");
        Assert.Equal("Swap", Engine.SceneName);

        Time.timeScale = 1;
        Play(null, "wait 0.98");
        Assert.Equal("Swap", Engine.SceneName);
        Play(null, "frames 1");
        Assert.Equal("Sandbox", Engine.SceneName);

        // Switching the object off cancels the pending call, and switching it back on doesn't
        // restart it, so the scene stays put.
        LoadScene("Swap");
        Play(null, "frames 1");
        swapper = Find<SceneSwapper>("Swapper");
        swapper.Level5DelayedCall(1);
        swapper.gameObject.SetActive(false);
        swapper.gameObject.SetActive(true);
        Play(null, "wait 2");
        Assert.Equal("Swap", Engine.SceneName);
    }

    [Fact]
    public void TheTutorialStartsLockedWithThePauseMenuShown()
    {
        // Music_FadeOut is set to 0.2 beforehand so the test can see the tutorial raise it to 1.
        RuntimeManager.StudioSystem.setParameterByName("Music_FadeOut", 0.2f);
        Play("Level TUT", "frames 1");
        // The tutorial sets brush index 1 and Unity_Level 0 and keeps the player at x = 0 through
        // a second of held D; by 3.1 seconds D moves the player again.
        Assert.Equal(1, Manager.BrushIndex);
        Assert.Equal(0, Parameter("Unity_Level"));
        Assert.Equal(1, Parameter("Music_FadeOut"));
        Assert.True(Active("Pause Menu"));
        Play(null, "down D\nwait 1\nup D");
        Assert.Equal(0, Find<PlayerManager>("Player").transform.position.x);

        Play(null, "wait 2.1\ndown D\nframes 3");
        Assert.True(Find<PlayerManager>("Player").transform.position.x > 0);

        // Ending the tutorial fires the Tutorial trigger once.
        Manager.ActiveEndScreen();
        Assert.Equal(1, Count("trigger Tutorial"));
    }

    [Fact]
    public void MusicFadesOutAndANewFadeReplacesTheRunningOne()
    {
        // Music_FadeOut climbs about 0.2 per second, reaching near 0.5 after 2.5 seconds; the
        // second click clears PC_Footsteps and takes over the fade, which continues from the
        // current value to about 0.75 after 1.25 more seconds and 1 after 2.55.
        Play("Level 1", "click Music\nwait 2.5");
        Assert.Equal(1, Parameter("PC_Footsteps"));
        Assert.InRange(Parameter("Music_FadeOut"), 0.45f, 0.55f);

        Play(null, "click Music\nwait 1.25");
        Assert.Equal(0, Parameter("PC_Footsteps"));
        Assert.InRange(Parameter("Music_FadeOut"), 0.7f, 0.8f);
        Play(null, "wait 1.3");
        Assert.Equal(1, Parameter("Music_FadeOut"));
    }

    [Fact]
    public void InLevelFourTheNPCTurnsSadAfterTheFirstConversationAndCriesAtTheEnd()
    {
        // Replays the Level 1 script on Level 4, with the chunk names swapped, and stops before
        // its final Next click.
        string level = System.IO.File.ReadAllText("level1.txt").Replace("Level 1 Work", "Level 4 Work");
        Play("Level 4", level.Substring(0, level.IndexOf("click Next")));
        // The NPC's animator triggers and sounds must arrive in exactly this order: two happy
        // reactions, a sad turn when the first conversation ends, two more happy reactions, then
        // the neutral end and the level 4 cry.
        string[] happy = { "Animator NPC: trigger GoToHappy", "FMOD play event:/NPC/Happy" };
        Assert.Equal(happy.Concat(happy).Concat(new[] { "Animator NPC: trigger GoToConvoEnd", "Animator NPC: trigger GoToSad", "FMOD play event:/NPC/Sad" })
            .Concat(happy).Concat(happy).Concat(new[] { "Animator NPC: trigger GoToConvoEnd", "FMOD play event:/NPC/Neutral",
                "Animator NPC: trigger IsLevel4", "FMOD play event:/NPC/Cry" }),
            Engine.Output.FindAll(l => l.Contains("Animator NPC:") || l.Contains("/NPC/")));
        // Both NPC objects end on layer 15, the first conversation is closed and the crying
        // emitter is on.
        Assert.Equal(15, Engine.Find("NPC").layer);
        Assert.Equal(15, Engine.Find("NPC Sad").layer);
        Assert.False(Active("Conversation 1"));
        Assert.True(Find<StudioEventEmitter>("NPC Cry").enabled);

        Play(null, "click Next\nwait 1.1");
        Assert.Equal("Level 5", Engine.SceneName);
    }

    [Fact]
    public void ClickablesAnswerTheMouseAndTheHintFlashes()
    {
        // Hovering and clicking the lower-right point, then clicking the upper-right one, give
        // Hover, the NPC's happy sound and Click in that order, once each, and light the orange
        // particles.
        Play("Level 1", "mouse 1824 864\nframes 1\npress Mouse0\nmouse 1824 216\nframes 1\npress Mouse0\nframes 1");
        Assert.Equal(new[] { "FMOD play event:/UI/Hover", "FMOD play event:/NPC/Happy", "FMOD play event:/UI/Click" },
            Engine.Output.FindAll(l => l.Contains("/UI/Hover") || l.Contains("/NPC/Happy") || l.Contains("/UI/Click")));
        Assert.True(Active("Orange Particles"));

        // The hint flashes once within the first second and a second time between 8.8 and 9.1
        // seconds.
        Play(null, "wait 1");
        Assert.Equal(1, Count("trigger HighlightTxt"));
        Play(null, "wait 7.8");
        Assert.Equal(1, Count("trigger HighlightTxt"));
        Play(null, "wait 0.3");
        Assert.Equal(2, Count("trigger HighlightTxt"));
    }
}
