/*
 * Holds spawn counters and a static per-turn destroyed flag; nothing here reads or writes them.
 */
using UnityEngine;

public class ChestKeyPiece : PieceDefinition {
    private bool spawned;
    [System.NonSerialized]
    private int moveForChestKey;
    [System.NonSerialized]
    private int spawnableCount;

    public static bool DestroyedThisTurn { get; private set; }
}
