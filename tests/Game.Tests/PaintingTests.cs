/*
 * Paints in Level 1 with mouse drags and direct brush calls, then reads the chunk textures, pixel
 * counters, sliders, sounds and triggers that painting updates. Drag coordinates are screen pixels
 * and depend on where the camera stands, as the constants note. Chunk goes from a holder object's
 * name to its ImageChunkSO through the private imageSO field, and Drawing reads the texture being
 * painted. Several tests call ActivateWorkManager on the shared manager to open the work for
 * painting without playing the level up to it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Painting, the cursor and the painting rules, through the Level 1 scene.</summary>
public class PaintingTests : GameTest
{
    // The player's bubble, once the conversation has brought it to its drawing place.
    private const string PaintBubble = "drag 890 770 1030 770 0.2\ndrag 890 810 1030 810 0.2\n";
    // The work's chunks with the camera at the start: the left one, then the right one.
    private const string PaintLeftChunk = "drag 790 775 915 775 0.2\ndrag 790 810 915 810 0.2\ndrag 790 845 915 845 0.2\n";
    private const string PaintRightChunk = "drag 1005 775 1130 775 0.2\ndrag 1005 810 1130 810 0.2\ndrag 1005 845 1130 845 0.2\n";

    private static GameplayManagerSO Manager => Assets.Manager;
    /// <summary>
    /// The holder object's name carries the suffix " (ImageChunkSO)", and imageSO is read by name
    /// through Inspector.
    /// </summary>
    private static ImageChunkSO Chunk(string _name) => (ImageChunkSO)Field(Find<ImageChunkHolder>(_name + " (ImageChunkSO)"), "imageSO");
    private static Texture2D Drawing(ImageChunkSO _chunk) => _chunk.DrawingImage.ImageTexture;

    [Theory]
    [InlineData("Primary")]
    [InlineData("Secondary")]
    public void APaintedBubbleSnapsMovesUpAndTheNPCAnswersInItsColour(string _colour)
    {
        // Walks to the NPC, opens the conversation, waits four seconds for the bubble to reach its
        // drawing place, picks the colour and paints the bubble with two strokes.
        Play("Level 1", "wait 4.2\n" + LevelTests.WalkToNPC + "click Convo Start\nwait 4\nclick " + _colour + " Colour\n" + PaintBubble);
        ImageChunkSO bubble = (ImageChunkSO)Engine.Find("Level 1 Convo 1 Player (ImageChunkSO)").GetComponent<MessageChunkHolder>().Message.MessageChunk;
        // Primary paints green and Secondary red; finishing the bubble plays one Message_Burst and
        // turns on the finish particles.
        Assert.True(Drawing(bubble).GetPixel(8, 15) == (_colour == "Primary" ? Color.green : Color.red));
        Assert.Equal(1, Count("FMOD play event:/Convo/Message_Burst"));
        Assert.True(Engine.Find("Conversation 1 Finish Particles").activeSelf);

        // Six seconds later the bubble sits at local (2, 4.5, 0), the NPC's reply shows the sprite
        // for the colour used, the conversation ends once and the work is shown.
        Play(null, "wait 6");
        Transform moved = Engine.Find("Level 1 Convo 1 Player (ImageChunkSO)").transform;
        Assert.Equal(new Vector3(2, 4.5f, 0), moved.localPosition);
        NPCChunkSO answer = (NPCChunkSO)Engine.Find("Level 1 Convo 1 NPC 2 (NPCChunkSO)").GetComponent<MessageChunkHolder>().Message.GetCurrentActiveChunk();
        ImageHolders answerImage = _colour == "Primary" ? answer.PrimaryImage : answer.SecondaryImage;
        Assert.Same(answerImage.ImageSprite, Find<SpriteRenderer>("Level 1 Convo 1 NPC 2 (NPCChunkSO)").sprite);
        Assert.Equal(1, Count("Animator NPC: trigger GoToConvoEnd"));
        Assert.True(Engine.Find("Work").activeSelf);
    }

    [Fact]
    public void TheExampleScriptPlaysLevelOneThrough()
    {
        // The whole script plays from Level 1 to Level 4 with one success sound and no errors.
        Play("Level 1", System.IO.File.ReadAllText("level1.txt"));
        Assert.Equal("Level 4", Engine.SceneName);
        Assert.Equal(1, Count("FMOD play event:/UI/Work_Success"));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TwoChunksInTwoColoursFinishTheWork()
    {
        Play("Level 1", "frames 1");
        Manager.ActivateWorkManager();
        // The left chunk in the default colour and the right one in Secondary each add 50 to their
        // slider and give one Chunk_Update and one FlashUI; Paper_Up plays once, and the work
        // stays up for about a second before it closes.
        Play(null, "wait 0.2\n" + PaintLeftChunk + "click Secondary Colour\n" + PaintRightChunk + "wait 0.4");
        Assert.Equal(1, Count("FMOD play event:/Work/Paper_Up"));
        Assert.Equal(2, Count("FMOD play event:/Work/Chunk_Update"));
        Assert.Equal(2, Count("trigger FlashUI"));
        Assert.True(Drawing(Chunk("Level 1 Work 2")).GetPixel(0, 0) == Color.red);
        Assert.Equal(50, Find<Slider>("Primary Slider").value);
        Assert.Equal(50, Find<Slider>("Secondary Slider").value);
        Assert.False(Engine.Find("Conversation 1").activeSelf);
        Assert.True(Engine.Find("Work").activeSelf);

        Play(null, "wait 1");
        Assert.False(Engine.Find("Work").activeSelf);

        // Painting on during the one-second delay takes the weight away and back; the work still
        // finishes once.
        Play("Level 1", "frames 1");
        Manager.ActivateWorkManager();
        int finishes = 0;
        // Counts drawingEventFinish calls directly, so a second finish would show up as 2.
        Find<ImageManager>("Work").drawingEventFinish.AddListener(() => finishes++);
        Play(null, "wait 0.2\n" + PaintLeftChunk + "click Secondary Colour\n" + PaintRightChunk + "click Primary Colour\n"
            + "drag 1005 790 1130 790 0.06\ndrag 1005 830 1130 830 0.06\nclick Secondary Colour\ndrag 1005 830 1130 830 0.06\nwait 1");
        Assert.Equal(1, finishes);
    }

    [Fact]
    public void TheCursorFollowsCyclesAndChangesSize()
    {
        // Screen point (960, 810) puts the cursor object at world (0, 2.5, 0), and within five
        // frames the hardware cursor texture has changed.
        Play("Level 1", "mouse 960 810\nframes 1");
        Assert.Equal(new Vector3(0, 2.5f, 0), Engine.Find("Cursor").transform.position);
        Texture2D first = UnityEngine.Cursor.texture;
        Play(null, "frames 5");
        Assert.NotSame(first, UnityEngine.Cursor.texture);

        TrailRenderer trail = Find<TrailRenderer>("Trail");
        Assert.Equal(0.5f, trail.startWidth);
        // Starting from width 0.5, three Size Up clicks end at 1.5 with brush size 4 and index 2,
        // yet give only two Cursor_Increase sounds and two GoDown triggers.
        Play(null, "click Size Up\nclick Size Up\nwait 3\nclick Size Up\nwait 3");
        Assert.Equal(1.5f, trail.startWidth);
        Assert.Equal(4, Manager.BrushSize);
        Assert.Equal(2, Manager.BrushIndex);
        Assert.Equal(2, Count("Animator Size Alert: trigger GoDown"));
        Assert.Equal(2, Count("FMOD play event:/UI/Cursor_Increase"));
        Assert.True(Engine.Find("Positive Particles").activeSelf);
        Assert.Equal("Size Up Image", Find<SpriteRenderer>("Size Alert").sprite.name);

        // Size Down brings the width back to 1 and plays one Cursor_Decrease; by now GoUp has
        // fired three times in all.
        Play(null, "click Size Down\nwait 3");
        Assert.Equal(1f, trail.startWidth);
        Assert.Equal(3, Count("Animator Size Alert: trigger GoUp"));
        Assert.Equal(1, Count("FMOD play event:/UI/Cursor_Decrease"));

        // Secondary swaps the conversation particles' sprite, and with the manager in conversation
        // a held mouse gives a red trail.
        Play(null, "click Secondary Colour");
        ParticleSystem particles = Find<ParticleSystem>("Convo Particles 3");
        Assert.Equal("Convo Secondary 3", particles.textureSheetAnimation.GetSprite(0).name);
        Manager.InConversation();
        Play(null, "down Mouse0\nframes 2");
        Assert.True(trail.startColor == Color.red);

        Play(null, "up Mouse0\nframes 1");
        // On the work, the work particles emit 2 per unit of distance only while the mouse is held
        // and drop to 0 on release.
        Manager.ActivateWorkManager();
        ParticleSystem work = Find<ParticleSystem>("Work Particles 1");
        Play(null, "mouse 852 810\ndown Mouse0\nframes 2");
        Assert.Equal(2f, work.emission.rateOverDistance);
        Play(null, "up Mouse0\nframes 1");
        Assert.Equal(0f, work.emission.rateOverDistance);
    }

    [Fact]
    public void A4KMonitorUsesThe4KTrailWidth()
    {
        // A 3840 by 2160 screen gives a starting trail width of 1, against 0.5 at the default
        // size.
        Play("Level 1", "screen 3840 2160\nframes 1");
        Assert.Equal(1f, Find<TrailRenderer>("Trail").startWidth);
    }

    [Fact]
    public void PixelsMapFromTheWorldAndAreCountedOnce()
    {
        Play("Level 1", "frames 1");
        Manager.ActivateWorkManager();
        // One click at (825, 783) paints a 5 by 5 square from (2, 2) to (6, 6) on the first chunk,
        // with pixels just outside left white; clicking the same spot twice still counts 25
        // pixels, not 50.
        Play(null, "mouse 825 783\npress Mouse0\nframes 2\npress Mouse0\nframes 1");
        ImageChunkSO chunk = Chunk("Level 1 Work 1");
        Assert.True(Drawing(chunk).GetPixel(2, 2) == Color.green && Drawing(chunk).GetPixel(6, 6) == Color.green);
        Assert.True(Drawing(chunk).GetPixel(7, 6) == Color.white && Drawing(chunk).GetPixel(6, 1) == Color.white);
        Assert.Equal(25f, Field(chunk, "primaryPixelsColoured"));
    }

    [Fact]
    public void ASlowStrokeLeavesNoGap()
    {
        Play("Level 1", "frames 1");
        Manager.ActivateWorkManager();
        // A short stroke across the chunk lasting 0.02 seconds still paints every pixel from x = 1
        // to 15 on row 8.
        Play(null, "drag 800 810 900 810 0.02");
        ImageChunkSO chunk = Chunk("Level 1 Work 1");
        for (int x = 1; x < 16; x++)
        {
            Assert.True(Drawing(chunk).GetPixel(x, 8) == Color.green, "gap at " + x);
        }

        // A fast stroke, from well left of the other chunk to well right of it, paints it too.
        ImageChunkHolder holder = Find<ImageChunkHolder>("Level 1 Work 2 (ImageChunkSO)");
        // The two calls fall 3 units either side of the holder's centre, so only the line joining
        // them crosses the centre pixel (8, 8).
        holder.PenBrush((Vector2)holder.transform.position - new Vector2(3, 0), 10, true);
        holder.PenBrush((Vector2)holder.transform.position + new Vector2(3, 0), 10, true);
        Assert.True(Drawing(Chunk("Level 1 Work 2")).GetPixel(8, 8) == Color.green);
    }

    [Fact]
    public void RepaintingInTheOtherColourMovesTheWeight()
    {
        // Painting the left chunk green gives Primary 50. Repainting all of it in Secondary moves
        // the whole weight over: Primary 0, Secondary 50, and the chunk's counters become 0 and
        // 256, which is 16 by 16. The work stays up because only one chunk is done.
        Play("Level 1", "frames 1");
        Manager.ActivateWorkManager();
        Play(null, PaintLeftChunk + "wait 0.4");
        Assert.Equal(50, Find<Slider>("Primary Slider").value);

        Play(null, "click Secondary Colour\n" + PaintLeftChunk + "wait 0.4");
        ImageChunkSO chunk = Chunk("Level 1 Work 1");
        Assert.Equal(0, Find<Slider>("Primary Slider").value);
        Assert.Equal(50, Find<Slider>("Secondary Slider").value);
        Assert.Equal(0f, Field(chunk, "primaryPixelsColoured"));
        Assert.Equal(256f, Field(chunk, "secondaryPixelsColoured"));
        Assert.True(Engine.Find("Work").activeSelf);
    }
}
