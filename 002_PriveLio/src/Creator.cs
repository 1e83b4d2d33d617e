/*
 * Declares a panel exposing a single handle GameObject reference and no behavior.
 */
using UnityEngine;

public class Creator : Panel
{
    public GameObject handle;
    
}
