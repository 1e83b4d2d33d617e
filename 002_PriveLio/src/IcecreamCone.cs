using UnityEngine;

/// <summary>
/// 바깥 아이스크림 콘.
/// </summary>
public class IcecreamCone : Block
{
}
