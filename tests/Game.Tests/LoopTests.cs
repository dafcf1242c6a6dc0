using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>Records the messages it gets, for the loop rules the jobs rest on.</summary>
public class Probe : MonoBehaviour
{
    public static readonly List<string> calls = new List<string>();

    private void OnValidate() { calls.Add(name + " OnValidate"); }
    private void Awake() { calls.Add(name + " Awake"); }
    private void OnEnable() { calls.Add(name + " OnEnable"); }
    private void Start() { calls.Add(name + " Start"); }
    private void Update() { if (!calls.Contains(name + " Update")) { calls.Add(name + " Update"); } }
    private void OnDisable() { calls.Add(name + " OnDisable"); }
    private void OnDestroy() { calls.Add(name + " OnDestroy"); }
}

/// <summary>The player loop's rules, through the game's own classes where they show them.</summary>
public class LoopTests : GameTest
{
    public LoopTests()
    {
        Probe.calls.Clear();
    }

    [Fact]
    public void MessagesComeInOrderAtLoadAndAtActivation()
    {
        GameObject later = null;
        Engine.RegisterScene("Probe", () =>
        {
            Build.Add<Probe>("First");
            later = Build.Object("Later");
            later.AddComponent<Probe>();
            later.SetActive(false);
        });
        Play("Probe", "frames 1");
        Assert.Equal(new[] { "First OnValidate", "Later OnValidate", "First Awake", "First OnEnable", "First Start", "First Update" }, Probe.calls);

        Probe.calls.Clear();
        later.SetActive(true);
        Assert.Equal(new[] { "Later Awake", "Later OnEnable" }, Probe.calls);
        Play(null, "frames 1");
        later.GetComponent<Probe>().enabled = false;
        later.SetActive(false);
        Assert.Equal(new[] { "Later Awake", "Later OnEnable", "Later Start", "Later Update", "Later OnDisable" }, Probe.calls.FindAll(c => c.StartsWith("Later")));
    }

    [Fact]
    public void ALoadDestroysAllButTheKeptObjects()
    {
        Play("Sandbox", "frames 1");
        GameObject kept = Engine.Find("DDOL");
        GameObject canvas = Engine.Find("Canvas");

        LoadScene("Sandbox");
        Play(null, "frames 1");
        Assert.True(canvas == null);
        Assert.True(kept != null);
        Assert.Equal("DontDestroyOnLoad", kept.scene.name);

        LoadScene("No Such Scene");
        Play(null, "frames 1");
        Assert.Equal("Sandbox", Engine.SceneName);
        Assert.Equal(1, Engine.ErrorCount);
    }

    [Fact]
    public void WaitsRunInScaledTimeAndStopWithTheirObject()
    {
        Engine.RegisterScene("Swap", () => Build.Add<SceneSwapper>("Swapper").SceneName = "Sandbox");
        Play("Swap", "frames 1");
        SceneSwapper swapper = Find<SceneSwapper>("Swapper");

        Time.timeScale = 0;
        swapper.Level5DelayedCall(1);
        Play(null, "wait 2");
        Assert.Equal("Swap", Engine.SceneName);

        Time.timeScale = 1;
        Play(null, "wait 0.98");
        Assert.Equal("Swap", Engine.SceneName);
        Play(null, "frames 1");
        Assert.Equal("Sandbox", Engine.SceneName);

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
    public void TriggersEnterAndExitAfterTheFixedStep()
    {
        int enters = 0, exits = 0;
        Engine.RegisterScene("Triggers", () =>
        {
            EventPlayerTrigger trigger = Build.Add<EventPlayerTrigger>("Trigger", null, 3, 0);
            trigger.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            trigger.playerEnter.AddListener(() => enters++);
            trigger.playerExit.AddListener(() => exits++);
            Build.Box(Build.Object("Walker"), 1, 1);
        });
        Play("Triggers", "frames 1");
        Transform walker = Engine.Find("Walker").transform;

        walker.position = new Vector3(2.5f, 0, 0);
        Play(null, "frames 2");
        Assert.Equal((1, 0), (enters, exits));
        Assert.True(Find<EventPlayerTrigger>("Trigger").IsPlayerColliding);

        walker.GetComponent<BoxCollider2D>().enabled = false;
        Play(null, "frames 1");
        Assert.Equal((1, 1), (enters, exits));
    }

    [Fact]
    public void AnExceptionIsLoggedAndTheLoopGoesOn()
    {
        // A press begun off every collider leaves the brush without a line when it reaches one.
        Play("Sandbox", "mouse 1000 540\ndown Mouse0\nframes 1\nmouse 480 540\nframes 2\nmouse 500 600\nframes 1");
        Assert.Contains(Engine.Output, l => l.StartsWith("Exception: NullReferenceException") && l.EndsWith("(at Brush.AddBrushPoint)"));
        Assert.Equal(3, Engine.ErrorCount);
        Assert.Equal(3, Count("(500.00, 600.00, 0.00)") + Count("(480.00, 540.00, 0.00)"));
    }
}
