using UnityEngine;

/// <summary>
/// 흐르는 효과. 판.
/// </summary>
public class PancakeFountainPlate : Panel
{
    
}
