/*
 * Builds the level scenes in code. LevelRig makes the parts every level shares and wires each one
 * to the single manager asset from Assets. It returns a Rig with the pieces that later steps still
 * need. BuildLevelOne calls LevelRig, then adds the NPC, the triggers, two conversations and a
 * work, and hands them to the drawable and trigger managers. Conversation and Work fill their
 * panels through the components' own AddChunk and load methods, writing each new slot through
 * Inspector.Get before loading. Both then leave their panel inactive.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What a level's own part needs of the rig every level shares.</summary>
    private class Rig
    {
        /// <summary>
        /// Parent of every panel that must stay on screen, and of the level-specific panels such as
        /// the work and the conversations.
        /// </summary>
        public Transform cameraRig;
        public AnimatedCursor cursor;
        public Timer timer;
        public DrawableManager drawables;
        public TriggerManager triggers;
    }

    private static StudioEventEmitter Sound(string _name, Transform _parent, string _event)
    {
        StudioEventEmitter emitter = Build.Add<StudioEventEmitter>(_name, _parent);
        emitter.Event = _event;
        return emitter;
    }

    private static Animator Animated(GameObject _obj, RuntimeAnimatorController _controller)
    {
        Animator anim = _obj.AddComponent<Animator>();
        anim.runtimeAnimatorController = _controller;
        return anim;
    }

    /// <summary>A particle burst, hidden until the game shows it.</summary>
    private static ParticleSystem Burst(string _name, Transform _parent)
    {
        // Deactivated at once, so the system does not play while the scene loads.
        ParticleSystem particles = Build.Add<ParticleSystem>(_name, _parent);
        particles.gameObject.SetActive(false);
        return particles;
    }

    private static EventPlayerTrigger Trigger(string _name, float _x, float _width, UnityAction _enter, UnityAction _exit)
    {
        // No parent, so the trigger sits at (_x, 0) in the world with a box _width wide and 1
        // high, centred there. For example, x 6 with width 4 spans x 4 to 8.
        EventPlayerTrigger trigger = Build.Add<EventPlayerTrigger>(_name, null, _x, 0);
        Build.Box(trigger.gameObject, _width, 1, true);
        trigger.playerEnter.AddListener(_enter);
        // The exit action is optional. Callers with nothing to do on exit pass null, and no
        // listener is added.
        if (_exit != null)
        {
            trigger.playerExit.AddListener(_exit);
        }
        return trigger;
    }

    /// <summary>
    /// The parts every level has: camera rig (panels that stay on screen are its children), player,
    /// cursor, timer, fading screen, pause menu, scene swapper, end screen, managers and buttons.
    /// </summary>
    private static Rig LevelRig(string _nextScene, int _levelNum, bool _isTut, int _cursorIndex)
    {
        GameplayManagerSO manager = Assets.Manager;
        Rig rig = new Rig();

        CameraManager cameras = Build.Add<CameraManager>("Camera Rig");
        rig.cameraRig = cameras.transform;
        // Build.Camera makes every camera orthographic, so the parallax camera is switched back to
        // perspective on the next line.
        Camera parallax = Build.Camera("Parallax Camera", rig.cameraRig, false);
        parallax.orthographic = false;
        // Size Alert sits at (0, 4) in the rig and carries the animator and sprite renderer that
        // CameraManager is given.
        GameObject alert = Build.Object("Size Alert", rig.cameraRig, 0, 4);
        cameras.Set("mainCamera", Build.Camera("Main Camera", rig.cameraRig, true))
            .Set("paralaxingCamera", parallax)
            .Set("changingAnimator", alert.AddComponent<Animator>())
            .Set("changingSprite", alert.AddComponent<SpriteRenderer>())
            .Set("gamemanagerSO", manager)
            .Set("stepSound", Sound("Steps", rig.cameraRig, "event:/Player/Footsteps"));

        PlayerManager player = Build.Add<PlayerManager>("Player");
        player.Set("col", Build.Box(player.gameObject, 1, 2)).Set("cameraManager", cameras).Set("managerSO", manager);
        player.gameObject.AddComponent<Rigidbody2D>();

        rig.cursor = Cursor(manager, _cursorIndex);

        FadingScreen fading = Build.Add<FadingScreen>("Fading Screen", rig.cameraRig);
        // This one fade animator is shared: FadingScreen gets it here, and the Timer gets it below
        // as fadeOutAnim.
        Animator fadeAnim = Animated(fading.gameObject, Assets.Controller("Fading Screen"));
        fading.Set("managerSO", manager).Set("anim", fadeAnim);

        // Placed at (-7, 4) within the camera rig. The clock text starts as "02 : 30".
        Timer timer = rig.timer = Build.Add<Timer>("Timer", rig.cameraRig, -7, 4);
        Transform timerPanel = timer.transform;
        // Kept in a variable because the same object also gets the arrowAnim Animator at the end
        // of the chain.
        Image arrow = Build.Image("Arrow 1", timerPanel);
        timer.Set("managerSO", manager).Set("arrow1", arrow).Set("arrow2", Build.Image("Arrow 2", timerPanel))
            .Set("backround", Build.Image("Timer Background", timerPanel))
            .Set("timer", Build.Text("Clock", timerPanel, "02 : 30")).Set("minusSign", Build.Text("Minus", timerPanel, "-"))
            .Set("startSound", Sound("Timer Start", timerPanel, "event:/UI/Timer_Start"))
            .Set("tickSound", Sound("Timer Tick", timerPanel, "event:/UI/Timer_Tick"))
            .Set("endSound", Sound("Timer End", timerPanel, "event:/UI/Timer_End"))
            .Set("fadeOutAnim", fadeAnim).Set("clockAnim", timer.gameObject.AddComponent<Animator>())
            .Set("arrowAnim", arrow.gameObject.AddComponent<Animator>());

        PauseMenu pause = Build.Add<PauseMenu>("Pause Menu", rig.cameraRig);
        Transform pausePanel = pause.transform;
        Button continueButton = Build.Button("Continue", pausePanel, pause.CallUnpause);
        Button quitButton = Build.Button("Quit To Menu", pausePanel, pause.GoToMainMenu);
        // Continue and Quit start hidden, while the Pause button stays visible.
        continueButton.gameObject.SetActive(false);
        quitButton.gameObject.SetActive(false);
        pause.Set("managerSO", manager).Set("isTut", _isTut)
            .Set("pauseButton", Build.Button("Pause", pausePanel, pause.CallPause))
            .Set("continueButton", continueButton).Set("quitButton", quitButton)
            .Set("darknessUI", Build.Image("Darkness", pausePanel, false));

        // The swapper has no parent. Its scene name is set on the object that the chained Set
        // returns.
        Build.Add<SceneSwapper>("Scene Swapper").Set("managerSO", manager).SceneName = _nextScene;

        EndScreenManager end = Build.Add<EndScreenManager>("End Screen", rig.cameraRig);
        Transform endPanel = end.transform;
        end.Set("managerSO", manager).Set("isTut", _isTut).Set("workSuccess", "Job done").Set("workFailure", "Job failed")
            .Set("workSuccessSound", Sound("Success Sound", endPanel, "event:/UI/Work_Success"))
            .Set("workFailureSound", Sound("Failure Sound", endPanel, "event:/UI/Work_Failure"))
            .Set("textSound", Sound("Text Sound", endPanel, "event:/UI/Text"))
            .Set("emailSound", Sound("Email Sound", endPanel, "event:/UI/Email"))
            .Set("jobResultField", Build.Text("Job Result", endPanel, ""))
            .Set("anim", Animated(end.gameObject, Assets.Controller("End Screen")));
        Build.Button("Next", endPanel, fading.CallFadeOut);

        // Work and conversations are added to this manager by each level's builder after LevelRig
        // returns.
        rig.drawables = Build.Add<DrawableManager>("Drawable Manager").Set("gameplaySO", manager).Set("levelNum", _levelNum);
        rig.triggers = Build.Add<TriggerManager>("Trigger Manager").Set("gameplaySO", manager);

        // These are lambdas because SetCursorColour takes a bool, which a plain UnityAction cannot
        // pass.
        Build.Button("Primary Colour", rig.cameraRig, () => manager.SetCursorColour(true));
        Build.Button("Secondary Colour", rig.cameraRig, () => manager.SetCursorColour(false));
        Build.Button("Size Up", rig.cameraRig, manager.IncreaseCursorSize);
        Build.Button("Size Down", rig.cameraRig, manager.DecreaseCursorSize);
        MusicManager music = Build.Add<MusicManager>("Music Manager");
        Build.Button("Music", rig.cameraRig, music.CallMusicToggle);
        Build.Add<FakeUI>("Fake UI", rig.cameraRig).Set("managerSO", manager);
        return rig;
    }

    /// <summary>The brush cursor: three size clips of two frames, the particle systems and the trail.</summary>
    private static AnimatedCursor Cursor(GameplayManagerSO _manager, int _startIndex)
    {
        AnimatedCursor cursor = Build.Add<AnimatedCursor>("Cursor");
        Transform parts = cursor.transform;
        // Three size clips. For i = 1 the trail scale is 1 standard and 2 on 4K, and the brush
        // size is 3 standard and 6 on 4K. Each clip has two 8x8 frames, black then white.
        CursorAnimationClip[] clips = Enumerable.Range(0, 3).Select(i => new CursorAnimationClip()
            .Set("_mouseFrames", new[] { Build.Texture($"Cursor {i}a", 8, 8, Color.black), Build.Texture($"Cursor {i}b", 8, 8, Color.white) })
            .Set("cursorTrailScaleStandard", 0.5f * (i + 1)).Set("cursorTrailScale4K", 1f * (i + 1))
            .Set("cursorBrushSize", i + 2).Set("cursorBrushSize4K", 2 * (i + 2))).ToArray();
        // Each call makes five new particle systems under the cursor, named 1 to 5. It is called
        // twice, giving ten.
        ParticleSystem[] Particles(string _kind) => Enumerable.Range(1, 5).Select(i => Build.Add<ParticleSystem>($"{_kind} Particles {i}", parts)).ToArray();
        Sprite[] Sprites(string _kind, Color _colour) => Enumerable.Range(1, 5).Select(i => Build.Sprite($"{_kind} {i}", _colour, 4)).ToArray();
        // startingCursorIndex comes from the caller. BuildLevelOne passes 1 for the tutorial and 0
        // otherwise.
        return cursor.Set("managerSO", _manager).Set("startingCursorIndex", _startIndex).Set("cursorClips", clips)
            .Set("increaseImage", Build.Sprite("Size Up Image", Color.white)).Set("decreaseImage", Build.Sprite("Size Down Image", Color.black))
            .Set("convoParticles", Particles("Convo"))
            .Set("convoPrimarySprite", Sprites("Convo Primary", Color.green)).Set("convoSecondarySprite", Sprites("Convo Secondary", Color.red))
            .Set("workParticles", Particles("Work"))
            .Set("workPrimarySprite", Sprites("Work Primary", Color.green)).Set("workSecondarySprite", Sprites("Work Secondary", Color.red))
            .Set("changeParticle", Burst("Change Particles", parts)).Set("positiveParticle", Burst("Positive Particles", parts))
            .Set("negitiveParticle", Burst("Negative Particles", parts)).Set("garbledParticle", Burst("Garbled Particles", parts))
            .Set("outlineParticle", Burst("Outline Particles", parts)).Set("orangeParticle", Burst("Orange Particles", parts))
            .Set("tr", Build.Add<TrailRenderer>("Trail", parts))
            .Set("increaseCursorEvent", Sound("Size Up Sound", parts, "event:/UI/Cursor_Increase"))
            .Set("decreaseCursorEvent", Sound("Size Down Sound", parts, "event:/UI/Cursor_Decrease"))
            .Set("scrubbingParticleSound", Sound("Scrubbing Sound", parts, "event:/Player/Scrubbing"));
    }

    /// <summary>
    /// A call made a frame later, so that the animator does not take another trigger of the same
    /// frame instead.
    /// </summary>
    private static UnityAction NextFrame(MonoBehaviour _runner, UnityAction _call)
    {
        // yield return null resumes on the next frame, so _call runs one frame after the action
        // fires.
        IEnumerator Later()
        {
            yield return null;
            _call();
        }
        // Each invocation starts a new coroutine on _runner. StartCoroutine fails if _runner's
        // object is inactive when the action fires.
        return () => _runner.StartCoroutine(Later());
    }

    /// <summary>
    /// Level 1, Level 4 and the tutorial with its own manager: the NPC, its conversation trigger and
    /// buttons, two conversations, the work, the exit trigger, the work hint and the clickables.
    /// In Level 4 the NPC turns sad after the first conversation and cries at the end of the level.
    /// </summary>
    private static void BuildLevelOne(string _level, string _nextScene, int _levelNum, bool _isTut)
    {
        GameplayManagerSO manager = Assets.Manager;
        // The tutorial's cursor starts at index 1, and every other level's at 0.
        Rig rig = LevelRig(_nextScene, _levelNum, _isTut, _isTut ? 1 : 0);
        rig.timer.Set("warningTime", new Vector2(0, 45));

        NPCController npc = Build.Add<NPCController>("NPC", null, 6, 0);
        Transform npcParts = npc.transform;
        StudioEventEmitter cry = Sound("NPC Cry", npcParts, "event:/NPC/Cry");
        // Set to play on ObjectEnable with the component disabled, so the cry plays when something
        // enables the emitter, not at scene start.
        cry.PlayEvent = EmitterGameEvent.ObjectEnable;
        cry.enabled = false;
        npc.Set("managerSO", manager).Set("npcAnim", Animated(npc.gameObject, Assets.Controller("NPC")))
            .Set("happyEvent", Sound("NPC Happy", npcParts, "event:/NPC/Happy"))
            .Set("nuetralEvent", Sound("NPC Neutral", npcParts, "event:/NPC/Neutral"))
            .Set("sadEvent", Sound("NPC Sad", npcParts, "event:/NPC/Sad"))
            .Set("cryingEvent", cry);

        // Three listeners, run in this order: open the current conversation, mark the player as in
        // conversation, then stop player movement.
        Button start = Build.Button("Convo Start", rig.cameraRig, manager.ActivateCurrentConversation, manager.InConversation, () => manager.SetPlayerMovementState(false));
        Button exit = Build.Button("Convo Exit", rig.cameraRig, manager.OutOfConversation);
        start.gameObject.SetActive(false);
        exit.gameObject.SetActive(false);
        // Spans x 4 to 8 around the NPC at x 6, and shows or hides the conversation UI as the
        // player enters or leaves.
        EventPlayerTrigger talk = Trigger("Conversation Trigger", 6, 4, () => manager.SetActiveConversationUI(true), () => manager.SetActiveConversationUI(false));
        // Spans x -6 to -4 and starts inactive. Its enter action is ActiveEndScreen, and
        // conversation 2's finish calls manager.ActivateSceneExitTrigger.
        EventPlayerTrigger leave = Trigger("Exit Trigger", -5, 2, manager.ActiveEndScreen, null);
        leave.gameObject.SetActive(false);
        rig.triggers.Set("convoStartButton", start).Set("convoExitButton", exit).Set("conversationTrigger", talk).Set("exitSceneTrigger", leave);

        // One message prefab is shared by both conversations. It is completed with its holder and
        // Background child before either conversation uses it.
        GameObject messagePrefab = Engine.Prefab("Message");
        messagePrefab.AddComponent<MessageChunkHolder>();
        GameObject background = Build.Object("Background", messagePrefab.transform);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<Animator>();
        // Finish chains: conversation 1 calls FinishedConvoOne then ActivateWorkManager,
        // conversation 2 calls OutOfConversation then ActivateSceneExitTrigger, and the two-chunk
        // work calls FinishedWork then OutOfConversation.
        ConversationManager convo1 = Conversation("Conversation 1", rig.cameraRig, messagePrefab, _level + " Convo 1", manager.FinishedConvoOne, manager.ActivateWorkManager);
        ConversationManager convo2 = Conversation("Conversation 2", rig.cameraRig, messagePrefab, _level + " Convo 2", manager.OutOfConversation, manager.ActivateSceneExitTrigger);
        ImageManager work = Work(rig.cameraRig, _level + " Work", 2, manager.FinishedWork, manager.OutOfConversation);
        rig.drawables.Set("workManager", work).Set("convo1", convo1).Set("convo2", convo2);
        if (_levelNum == 4)
        {
            // NextFrame delays CallNPCSad by one frame after conversation 1 finishes, so the NPC
            // animator does not take another trigger of that frame instead.
            convo1.convoFinish.AddListener(NextFrame(npc, manager.CallNPCSad));
            // Added after ActiveEndScreen, so on entering the exit trigger the end screen call
            // runs first and CallNPCSLvl4 second.
            leave.playerEnter.AddListener(manager.CallNPCSLvl4);
        }

        // The tutorial gets a TutorialManager holding conversation 1 and the cursor. Every other
        // level gets a CursorReset instead.
        if (_isTut)
        {
            Build.Add<TutorialManager>("Tutorial Manager").Set("managerSO", manager).Set("convo1", convo1).Set("cursor", rig.cursor);
        }
        else
        {
            Build.Add<CursorReset>("Cursor Reset").Set("managerSO", manager);
        }

        WorkHint hint = Build.Add<WorkHint>("Work Hint", rig.cameraRig);
        // isLvlOne is true for every non-tutorial level, Level 4 included.
        hint.Set("anim", Animated(hint.gameObject, Assets.Controller("Work Hint"))).Set("isLvlOne", !_isTut);

        // A clickable at (8, 3) with a solid 1x1 box. Clicking it makes the NPC happy.
        Clickable clickable = Build.Add<Clickable>("Clickable", null, 8, 3);
        Build.Box(clickable.gameObject, 1, 1);
        clickable.clickEvent.AddListener(npc.CallHappy);
        clickable.Set("hoverSFX", Sound("Clickable Hover", clickable.transform, "event:/UI/Hover"))
            .Set("clickSFX", Sound("Clickable Click", clickable.transform, "event:/UI/Click"))
            .Set("sliderDownSFX", Sound("Clickable Slider", clickable.transform, "event:/UI/Slider"));
        // The orange click target sits below it at (8, -3) with its own 1x1 box.
        OrangeParticleClick orange = Build.Add<OrangeParticleClick>("Orange Click", null, 8, -3).Set("managerSO", manager);
        Build.Box(orange.gameObject, 1, 1);
    }

    /// <summary>
    /// A conversation of NPC, player and NPC messages, made as the editor tool makes them: AddChunk
    /// per message, the message filled in, then LoadChunks. Hidden until the game opens it.
    /// </summary>
    private static ConversationManager Conversation(string _name, Transform _parent, GameObject _prefab, string _assets, params UnityAction[] _finish)
    {
        ConversationManager convo = Build.Add<ConversationManager>(_name, _parent);
        Transform parts = convo.transform;
        // The message positions are set relative to the conversation panel.
        convo.Set("managerSO", Assets.Manager).Set("chunkPrefab", _prefab).Set("chunkAnimController", Assets.Controller("Message"))
            .Set("drawableMessagePos", new Vector2(0, 2.5f)).Set("playerMessagePos", new Vector2(2, 3)).Set("npcMessagePos", new Vector2(-2, 3))
            .Set("messageFinishParticles", new[] { Burst(_name + " Message Particles", parts) })
            .Set("convoFinishParticles", new[] { Burst(_name + " Finish Particles", parts) })
            .Set("msgBurstSound", Sound(_name + " Burst", parts, "event:/Convo/Message_Burst"))
            .Set("npcSentSound", Sound(_name + " NPC Sent", parts, "event:/Convo/NPC_Sent"))
            .Set("playerSlideInSound", Sound(_name + " Slide In", parts, "event:/Convo/Player_Slide_In"));
        foreach (UnityAction call in _finish)
        {
            convo.convoFinish.AddListener(call);
        }
        // Three messages: NPC, then the player (sideOfConvo true), then NPC. Chunk assets come
        // from Once, so a second build asking for the same name reuses the same chunk.
        Message[] messages =
        {
            new Message().Set("npcChunk", Assets.Once(_assets + " NPC 1", n => Assets.Chunk<NPCChunkSO>(n))),
            new Message { sideOfConvo = true }.Set("messageChunk", Assets.Once(_assets + " Player", n => Assets.Chunk<ImageChunkSO>(n))),
            new Message().Set("npcChunk", Assets.Once(_assets + " NPC 2", n => Assets.Chunk<NPCChunkSO>(n))),
        };
        // This is the component's own list, so writing into it changes what LoadChunks reads.
        List<Message> slots = (List<Message>)Inspector.Get(convo, "conversationMessages");
        for (int i = 0; i < messages.Length; i++)
        {
            // slots[i] needs AddChunk to have grown the list to at least i + 1 entries, or the
            // index throws ArgumentOutOfRangeException. The new slot is then replaced by the
            // prepared message.
            convo.AddChunk();
            slots[i] = messages[i];
        }
        // Loading runs once, after all three slots are filled and while the object is still
        // active. It is deactivated only afterwards.
        convo.LoadChunks();
        convo.gameObject.SetActive(false);
        return convo;
    }

    /// <summary>
    /// A work of chunks side by side, made with AddChunk and LoadChunksImages, with its four sliders
    /// (targets 50/50). Hidden until the game opens it.
    /// </summary>
    private static ImageManager Work(Transform _parent, string _assets, int _chunks, params UnityAction[] _finish)
    {
        ImageManager work = Build.Add<ImageManager>("Work", _parent);
        Transform parts = work.transform;
        // Each Work call makes its own chunk prefab with a holder, a 1x1 box and an animator.
        GameObject prefab = Engine.Prefab("Work Chunk");
        prefab.AddComponent<ImageChunkHolder>();
        Build.Box(prefab, 1, 1);
        prefab.AddComponent<Animator>();
        // Every bar gets a maximum of 100 and keeps the default minimum of 0, backgrounds
        // included.
        Slider Bar(string _name)
        {
            Slider slider = Build.Add<Slider>(_name, parts);
            slider.maxValue = 100;
            return slider;
        }
        work.Set("managerSO", Assets.Manager).Set("brushWeighting", new Vector2Int(50, 50)).Set("imageChunkPrefab", prefab)
            .Set("primarySlider", Bar("Primary Slider")).Set("primarySliderBackround", Bar("Primary Slider Background"))
            .Set("secondarySlider", Bar("Secondary Slider")).Set("secondarySliderBackround", Bar("Secondary Slider Background"))
            .Set("chunkAnimController", Assets.Controller("Work Chunk"))
            .Set("paperSlideUpSound", Sound("Paper Up", parts, "event:/Work/Paper_Up"))
            .Set("paperSlideDownSound", Sound("Paper Down", parts, "event:/Work/Paper_Down"))
            .Set("chunkUpdateSound", Sound("Chunk Update", parts, "event:/Work/Chunk_Update"));
        Animated(work.gameObject, Assets.Controller("Work"));
        foreach (UnityAction call in _finish)
        {
            work.drawingEventFinish.AddListener(call);
        }
        // Both lists are read once before the loop, so AddChunk must add an entry to each of them
        // for the indexing below to work.
        List<ImageChunkSO> chunks = (List<ImageChunkSO>)Inspector.Get(work, "imageChunksSO");
        List<ImageChunkHolder> holders = (List<ImageChunkHolder>)Inspector.Get(work, "chunksHolders");
        for (int i = 0; i < _chunks; i++)
        {
            work.AddChunk();
            // Chunks are named "<assets> 1" to "<assets> n", the names BuildLevelFive also asks
            // Once for.
            chunks[i] = Assets.Once($"{_assets} {i + 1}", n => Assets.Chunk<ImageChunkSO>(n));
            // x = 2i - (n - 1) centres the row with 2 units between chunks, at height 2.5. With 2
            // chunks they sit at -1 and 1, and a single chunk sits at 0.
            holders[i].transform.localPosition = new Vector3(2 * i - (_chunks - 1), 2.5f, 0);
        }
        // Loads after every slot is filled, then hides the work as the last step.
        work.LoadChunksImages();
        work.gameObject.SetActive(false);
        return work;
    }
}
