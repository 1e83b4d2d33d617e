/*
 * Declares a MonoBehaviour with an empty body, adding no behavior when attached.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{

}
