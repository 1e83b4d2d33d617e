/*
 * Declares a panel with a LavaCake reference, a move counter, a destroy flag and CONVERT_COUNT of
 * 4.
 */
using UnityEngine;

public class LavaCakePlate : Panel
{
    private const int CONVERT_COUNT = 4;

    public LavaCake lavaCake;

    private int _moveCount;
    private bool _canDestroy;
}
