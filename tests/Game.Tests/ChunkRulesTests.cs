/*
 * Checks the chunk rules that painting depends on: a chunk from the test assets is painted one
 * pixel at a time, every percentageUpdate it raises is recorded, and counts, percentages and
 * drawing pixels are read back after each call. xUnit makes a new instance for each fact, so
 * updates starts empty in every test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the painting jobs rest on: chunk percentages, snapping, colour arrays.</summary>
public class ChunkRulesTests : GameTest
{
    /// <summary>
    /// Holds each event as (colour flag, weight) in the order raised; an empty list means no snap
    /// or release fired.
    /// </summary>
    private readonly List<(bool, float)> updates = new List<(bool, float)>();

    /// <summary>
    /// The colour arrays are set up before the handler is attached, so events raised during set-up
    /// are not recorded.
    /// </summary>
    private ImageChunkSO MakeChunk(float _fill)
    {
        ImageChunkSO chunk = Assets.Chunk<ImageChunkSO>("Chunk", _fill);
        chunk.IntializeChunkColorArrays();
        chunk.percentageUpdate += (colour, weight) => updates.Add((colour, weight));
        return chunk;
    }

    /// <summary>
    /// _pixels is a count of calls, not a percentage; zero paints nothing.
    /// </summary>
    private static void Paint(DrawableChunkSO _chunk, bool _primary, int _pixels)
    {
        for (int i = 0; i < _pixels; i++)
        {
            if (_primary) { _chunk.AddPixelToPrimary(); } else { _chunk.AddPixelToSecondary(); }
        }
    }

    [Fact]
    public void PrimarySnapsAtFillPercentageAndReleasesBelowSeventy()
    {
        ImageChunkSO chunk = MakeChunk(50);
        // 127 of the chunk's 256 pixels is 49.6%, just under the 50 given to MakeChunk, so no
        // event is expected yet.
        Paint(chunk, true, 127);
        chunk.CalcuelateImagePercentage(true, false);
        Assert.Empty(updates);

        // The 128th pixel makes exactly 50%, so one primary event with 50 is expected, the level 5
        // percentage reads 100 and the drawing turns green.
        Paint(chunk, true, 1);
        chunk.CalcuelateImagePercentage(true, false);
        Assert.Equal(new[] { (true, 50f) }, updates);
        Assert.Equal(100, chunk.CallHeavyPercentageCalcuelationLvl5().x);
        Assert.True(chunk.DrawingImage.ImageTexture.GetPixel(3, 3) == Color.green);

        // 100 of 256 pixels is about 39%, below seventy, so a second event with −50 is expected,
        // undoing the first.
        chunk.SetPrimaryPixelCount(100);
        chunk.CalcuelateImagePercentage(false, false);
        Assert.Equal((true, -50f), updates[1]);
    }

    [Fact]
    public void PixelCountNeedsImagesOfOneSize()
    {
        DrawableChunkSO chunk = Assets.Chunk<MessageSO>("Message");
        // The message's images are 256 pixels each.
        Assert.Equal(256, chunk.CalcuelatePixelCount());

        // With a secondary sprite of another size, the count is expected to be −1, numberOfPixels
        // to keep its 256, and exactly one error to be logged.
        chunk.Set("secondaryImage", new ImageHolders().Set("sprite", Build.Sprite("Big", Color.red, 32)));
        Assert.Equal(-1, chunk.CalcuelatePixelCount());
        Assert.Equal(256, Field(chunk, "numberOfPixels"));
        Assert.Equal(1, Engine.ErrorCount);
    }

    [Fact]
    public void ColourArraysSwitchTheDrawingAndItsCounts()
    {
        ImageChunkSO chunk = MakeChunk(100);
        // The secondary array turns the drawing red and counts all 256 pixels as secondary, none
        // as primary.
        chunk.SetSecondaryColourArray();
        Assert.True(chunk.DrawingImage.ImageTexture.GetPixel(8, 8) == Color.red);
        Assert.Equal(256f, Field(chunk, "secondaryPixelsColoured"));
        Assert.Equal(0f, Field(chunk, "primaryPixelsColoured"));

        // The drawable array makes the drawing white again and both percentages zero.
        chunk.SetDrawableColourArray();
        Assert.True(chunk.DrawingImage.ImageTexture.GetPixel(8, 8) == Color.white);
        Assert.Equal(Vector2.zero, chunk.CallHeavyPercentageCalcuelationLvl5());

        chunk.ClearChunkColourArrays();
        Assert.Equal(0, Field(chunk, "numberOfPixels"));
        Assert.Empty(chunk.DrawingImage.ColorArray);
    }

    [Fact]
    public void ImageHoldersKeepTheTexturesPixels()
    {
        // In a holder built green, index 17 of the colour array stands for the rest: all 256
        // pixels are green, and the height is one unit.
        ImageHolders holder = Assets.Holder("Holder", Color.green);
        holder.InitializeColourArrays();
        Assert.Equal(256, holder.ColorArray.Length);
        Assert.True(holder.ColorArray[17] == Color.green);
        Assert.Equal(1, holder.GetHeightInUnits());

        holder.SetImageBlank();
        Assert.True(holder.ImageTexture.GetPixel(1, 1) == Color.white);
        holder.SetImageDefault();
        Assert.True(holder.ImageTexture.GetPixel(1, 1) == Color.green);

        // Once the arrays are cleared, SetImageBlank is expected to leave the texture green and
        // log one error.
        holder.ClearImageColourArrays();
        holder.SetImageBlank();
        Assert.True(holder.ImageTexture.GetPixel(1, 1) == Color.green);
        Assert.Equal(1, Engine.ErrorCount);

        // A holder made with new, with no sprite set, reports −1 for both values.
        ImageHolders empty = new ImageHolders();
        Assert.Equal(-1, empty.CalcuelatePixelAmount());
        Assert.Equal(-1, empty.GetHeightInUnits());
    }

    [Fact]
    public void ClockShowsMinutesAndSecondsOfTheAbsoluteTime()
    {
        Timer timer = Engine.Prefab("Timer").AddComponent<Timer>();
        // 150.7 seconds shows as 02 : 30, with the fraction dropped; −75 shows as 01 : 15, because
        // the absolute value is used.
        Assert.Equal("02 : 30", timer.CalcuelateDigitalClockValues(150.7f));
        Assert.Equal("01 : 15", timer.CalcuelateDigitalClockValues(-75f));
    }
}
