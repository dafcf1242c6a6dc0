using UnityEngine;

/// <summary>
/// This class is a data container for the messages send between player and npc
/// both messages exsist in an array this class hold all relvent data for the messages and what to render to them
/// </summary>
[System.Serializable]
public class Message
{
    /// <summary>
    /// True marks the player's message, which is the drawable side; false marks the NPC side.
    /// </summary>
    public bool sideOfConvo; // Which of them two messages? Also used to see if this is the player message or NPC
    [SerializeField] ImageChunkSO messageChunk; // All data encompassing the image

    [SerializeField] NPCChunkSO npcChunk;
    // Quick little getter
    public ImageChunkSO MessageChunk { get { return messageChunk; } }

    /// <summary>
    /// Passing true always returns the drawable chunk; otherwise the side of the conversation
    /// decides which chunk is returned.
    /// </summary>
    public ChunkSO GetCurrentActiveChunk(bool _getDrawableChunk = false)
    {
        if((sideOfConvo && !_getDrawableChunk) || _getDrawableChunk)
        {
            return messageChunk;

        }else
        {
            return npcChunk;
        }
    }

    /// <summary>
    /// Only the player side holds paint data, so NPC messages have nothing to clear here.
    /// </summary>
    public void ClearMessageChunk()
    {
        if (sideOfConvo)
        {
            messageChunk.ClearChunkColourArrays();
        }
    }
}
