using UnityEngine;

/// <summary>
/// 예티볼.
/// </summary>
public class YetiBallPiece : PieceDefinition
{
}
