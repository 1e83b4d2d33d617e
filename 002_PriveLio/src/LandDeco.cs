/*
 * Each time the object is enabled, visits decoObjs in random order and turns each one on or off.
 * Once the remaining objects exactly cover the number still needed to reach forceActiveCount, each
 * is forced on, ignoring maxActiveCount. Otherwise each object has a one-in-two chance while fewer
 * than maxActiveCount are on. Example: with three objects and forceActiveCount 1, if the first two
 * come up off, the last is forced on.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandDeco : MonoBehaviour
{
    public GameObject[] decoObjs;
    public int forceActiveCount;
    public int maxActiveCount = 1;

    void OnEnable()
    {
        List<GameObject> list = new List<GameObject>(decoObjs);

        int count = 0;

        while (list.Count > 0)
        {
            int index = Random.Range(0, list.Count);

            if (list.Count == forceActiveCount - count)
            {
                list[index].SetActive(true);

                ++count;
            }
            else
            {
                if (count < maxActiveCount && Random.Range(0, 2) == 1)
                {
                    list[index].SetActive(true);

                    ++count;
                }
                else
                {
                    list[index].SetActive(false);
                }
            }

            list.Remove(list[index]);
        }
    }
}
