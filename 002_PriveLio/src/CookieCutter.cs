using UnityEngine;

/// <summary>
/// 바깥 테두리 제과기.
/// </summary>
public class CookieCutter : Panel
{
}
