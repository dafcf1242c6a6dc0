/*
 * Checks the editor tools on loaded scenes: most tests play a scene for one frame, find a
 * ConversationManager or ImageManager, read its holder and chunk lists through Field, call a tool
 * and assert on names, counts, components and one drawing pixel. Because each list is the
 * manager's own object, later adds and removes show up without being read again. One test
 * registers a small scene around a ButtonHolder, and the last sends OnValidate to fresh prefabs to
 * check its clamping and balancing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The editor tools the builders use, and their rules.</summary>
public class EditorToolsTests : GameTest
{
    /// <summary>
    /// The cast makes no copy, so the returned list changes whenever the tools change the field.
    /// </summary>
    private static List<T> List<T>(object _manager, string _field) => (List<T>)Field(_manager, _field);
    /// <summary>
    /// The pixel at (4, 4) stands in for the colour of the whole drawing.
    /// </summary>
    private static Color DrawingPixel(ChunkSO _chunk) => _chunk.DrawingImage.ImageTexture.GetPixel(4, 4);

    [Fact]
    public void TheToolsMadeTheLevelsConversationsAndWork()
    {
        Play("Level 1", "frames 1");
        ConversationManager convo = Find<ConversationManager>("Conversation 1");
        List<MessageChunkHolder> holders = List<MessageChunkHolder>(convo, "chunksHolders");
        // The player holder is expected in the middle, between the two NPC holders.
        Assert.Equal(new[] { "Level 1 Convo 1 NPC 1 (NPCChunkSO)", "Level 1 Convo 1 Player (ImageChunkSO)", "Level 1 Convo 1 NPC 2 (NPCChunkSO)" },
            holders.ConvertAll(h => h.name));
        // Only the player holder is expected on layer 10 with a BoxCollider2D, and it is counted
        // as the single player chunk.
        Assert.Equal(10, holders[1].gameObject.layer);
        Assert.NotNull(holders[1].GetComponent<BoxCollider2D>());
        Assert.Null(holders[0].GetComponent<BoxCollider2D>());
        Assert.Equal(1, Field(convo, "numOfPlayerChunks"));

        // Index 1 is the second work chunk, and its sprite is its Drawing image.
        ImageChunkHolder chunk = List<ImageChunkHolder>(Find<ImageManager>("Work"), "chunksHolders")[1];
        Assert.Equal("Level 1 Work 2 (ImageChunkSO)", chunk.name);
        Assert.Equal("Level 1 Work 2 Drawing", chunk.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ConversationToolsAddRemoveColourClearAndReset()
    {
        Play("Level 1", "frames 1");
        ConversationManager convo = Find<ConversationManager>("Conversation 2");
        List<MessageChunkHolder> holders = List<MessageChunkHolder>(convo, "chunksHolders");
        ChunkSO player = holders[1].Message.MessageChunk;

        // AddChunk is expected to leave a null message in the new slot. The removed holder is
        // checked with == rather than Assert.Null, so the type's own equality decides.
        convo.AddChunk();
        Assert.Equal(4, holders.Count);
        Assert.Null(List<Message>(convo, "conversationMessages")[3]);
        MessageChunkHolder added = holders[3];
        convo.RemoveChunk();
        Assert.Equal(3, holders.Count);
        Assert.True(added == null);

        // Codes 2, 1 and 0 are expected to turn the player drawing red, green and white in turn.
        convo.SetChunkColour(2);
        Assert.True(DrawingPixel(player) == Color.red);
        convo.SetChunkColour(1);
        Assert.True(DrawingPixel(player) == Color.green);
        convo.SetChunkColour(0);
        Assert.True(DrawingPixel(player) == Color.white);

        // GenerateNewChunk returns null but still adds one child under the conversation.
        int children = convo.transform.childCount;
        Assert.Null(convo.GenerateNewChunk());
        Assert.Equal(children + 1, convo.transform.childCount);

        // ClearChunks renames the holders and empties the player drawing; HardResetAll then
        // empties both lists.
        convo.ClearChunks();
        Assert.All(holders, h => Assert.Equal("Empty Chunk", h.name));
        Assert.Empty(player.DrawingImage.ColorArray);

        MessageChunkHolder first = holders[0];
        convo.HardResetAll();
        Assert.Empty(holders);
        Assert.Empty(List<Message>(convo, "conversationMessages"));
        Assert.True(first == null);
    }

    [Fact]
    public void WorkToolsAddRemoveColourClearLoadAndCheckThePrefab()
    {
        Play("Level 1", "frames 1");
        ImageManager work = Find<ImageManager>("Work");
        List<ImageChunkHolder> holders = List<ImageChunkHolder>(work, "chunksHolders");
        List<ImageChunkSO> chunks = List<ImageChunkSO>(work, "imageChunksSO");

        // The new holder is index 2, after the two work chunks.
        work.AddChunk();
        ImageChunkHolder added = holders[2];
        Assert.Equal(3, chunks.Count);
        work.RemoveChunk();
        Assert.Equal(2, holders.Count);
        Assert.True(added == null);

        // Code 2 is expected to colour both chunks.
        work.SetChunkColour(2);
        Assert.True(DrawingPixel(chunks[0]) == Color.red && DrawingPixel(chunks[1]) == Color.red);
        work.SetChunkColour(1);
        Assert.True(DrawingPixel(chunks[1]) == Color.green);
        work.SetChunkColour(0);
        Assert.True(DrawingPixel(chunks[1]) == Color.white);

        // Clearing removes the name and sprite; loading brings back the name and the chunk's 256
        // pixels.
        work.ClearChunkImages();
        Assert.Equal("Empty Chunk", holders[0].name);
        Assert.Null(holders[0].GetComponent<SpriteRenderer>().sprite);
        work.LoadChunksImages();
        Assert.Equal("Level 1 Work 1 (ImageChunkSO)", holders[0].name);
        Assert.Equal(256, chunks[0].CalcuelatePixelCount());

        // Exactly one log line with this text is expected.
        work.ChunkPrefabCheck();
        Assert.Equal(1, Count("Work Has Been Unpacked from its prefab."));

        // Loaded into an open work, a holder answers its new chunk: painting that chunk full flashes it.
        Assets.Manager.ActivateWorkManager();
        // The new chunk is written into the manager's own list, so the LoadChunksImages that
        // follows sees it.
        chunks[0] = Assets.Chunk<ImageChunkSO>("New Chunk");
        work.LoadChunksImages();
        holders[0].PenBrush(holders[0].transform.position, 20, true);
        Assert.Equal(1, Count("trigger FlashUI"));
    }

    [Fact]
    public void AButtonHolderTakesItsChunkAndCountsWhatIsPainted()
    {
        ButtonHolder button = null;
        // The callback runs only when Play loads the scene, so button is still null until then.
        Engine.RegisterScene("Buttons", () =>
        {
            Build.Camera("Main Camera", null, true);
            ConversationManager convo = Build.Add<ConversationManager>("Convo");
            button = Build.Add<ButtonHolder>("Button", Build.Object("Row", convo.transform).transform);
            button.Set("spriteRend", button.gameObject.AddComponent<SpriteRenderer>());
        });
        Play("Buttons", "frames 1");
        ImageChunkSO chunk = Assets.Chunk<ImageChunkSO>("Button Chunk");
        // SetChunk is expected to rename the holder after the chunk and show that chunk's drawing
        // sprite.
        button.SetChunk(chunk);
        Assert.Equal("Button Chunk (ImageChunkSO)", button.name);
        Assert.Same(chunk.DrawingImage.ImageSprite, button.GetComponent<SpriteRenderer>().sprite);

        // A brush of 2 at (−0.25, −0.25) is expected to paint 25 of 256 pixels, 9.766%, compared
        // to three decimal places.
        button.PenBrush(new Vector2(-0.25f, -0.25f), 2, true);
        Assert.Equal(25f / 256 * 100, chunk.CallHeavyPercentageCalcuelationLvl5().x, 3);
        Assert.True(DrawingPixel(chunk) == Color.green);

        // Deactivating the holder's object is expected to turn the drawing white again.
        button.gameObject.SetActive(false);
        Assert.True(DrawingPixel(chunk) == Color.white);
    }

    [Fact]
    public void MessageColourAndPaintableColours()
    {
        // A fresh message gives 0, 3 secondary pixels give 2, and 3 primary as well give 1.
        MessageSO message = Assets.Chunk<MessageSO>("Message");
        Assert.Equal(0, message.CalcuelateImageColour());
        message.SetSecondaryPixelCount(3);
        Assert.Equal(2, message.CalcuelateImageColour());
        message.SetPrimaryPixelCount(3);
        Assert.Equal(1, message.CalcuelateImageColour());

        Assert.True(ColoursValue.ReturnPaintableColour(PaintableColors.Blue) == Color.blue);
        Assert.True(ColoursValue.ReturnPaintableColour(PaintableColors.Yellow) == Color.yellow);
        // A value cast from 7, not a named colour, is expected to map to black.
        Assert.True(ColoursValue.ReturnPaintableColour((PaintableColors)7) == Color.black);
    }

    [Fact]
    public void ValidationClampsTheStartTimeAndBalancesTheBrushWeighting()
    {
        // (31, 75) is expected to clamp to (30, 59), with totalSeconds 30 × 60 + 59 = 1859;
        // negative values clamp to zero.
        Timer timer = Engine.Prefab("Timer").AddComponent<Timer>().Set("startTime", new Vector2(31, 75));
        timer.gameObject.SendMessage("OnValidate");
        Assert.Equal(new Vector2(30, 59), Field(timer, "startTime"));
        Assert.Equal(1859f, Field(timer, "totalSeconds"));
        timer.Set("startTime", new Vector2(-2, -5)).gameObject.SendMessage("OnValidate");
        Assert.Equal(Vector2.zero, Field(timer, "startTime"));

        ImageManager work = Engine.Prefab("Work").AddComponent<ImageManager>()
            .Set("primarySlider", Build.Add<Slider>("Primary")).Set("secondarySlider", Build.Add<Slider>("Secondary"));
        // Each pair is a given weighting and the one OnValidate should leave; every result sums to
        // 100 with neither side below 1, as (0, 30) becoming (1, 99) shows.
        foreach ((Vector2Int given, Vector2Int balanced) in new[]
        {
            (new Vector2Int(70, 40), new Vector2Int(60, 40)),
            (new Vector2Int(30, 90), new Vector2Int(30, 70)),
            (new Vector2Int(0, 30), new Vector2Int(1, 99)),
            (new Vector2Int(80, 10), new Vector2Int(90, 10)),
        })
        {
            work.Set("brushWeighting", given).gameObject.SendMessage("OnValidate");
            Assert.Equal(balanced, Field(work, "brushWeighting"));
        }
    }
}
