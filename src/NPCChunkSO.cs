/*
 * Chunk asset for an NPC image that adds one inspector-set flag, read through IsMonoColour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MessageSO", menuName = "DrawableObjects/NPC Image", order = 1)]
public class NPCChunkSO : ChunkSO
{
    [SerializeField] private bool isMonoColoured;

    public bool IsMonoColour
    {
        get { return isMonoColoured; }
    }
}
