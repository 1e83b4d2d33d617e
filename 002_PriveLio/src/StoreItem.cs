/*
 * Turns the assigned STOREITEM value into a lowercase store name with underscores removed.
 */
using UnityEngine;
using PriveLio;

public class StoreItem : MonoBehaviour
{
    public STOREITEM storeItem;

    public string GetStoreName ()
    {
        return storeItem.ToString ().Replace ("_", string.Empty).ToLower ();
    }
}
