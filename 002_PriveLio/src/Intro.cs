/*
 * Plays a two-line exchange between the jenny and bee objects and hides itself after the last
 * line. Each line advances on a tap or after a five-second timer. Both paths increment step before
 * calling SetMessage, which shows whatever step is current.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Intro : MonoBehaviour
{
    public TMPro.TextMeshPro text;
    public GameObject jenny;
    public GameObject bee;

    int step;
    public int Step { get { return step; } }

    public void SetMessage()
    {
        // Cancels any pending timer so that after a tap the old timer cannot skip the next line.
        // The string form stops only coroutines started by name, which is how the timer is
        // started.
        StopCoroutine("CoNextStepTimer");

        switch(step)
        {
            case 0:
            case 1:
                {
                    Vector3 posJenny = jenny.transform.localPosition;
                    Vector3 posBee = bee.transform.localPosition;

                    if(step == 0)
                    {
                        text.text = "Jenny! The marshmallow is stealing candy and running away!";

                        // The speaking character gets z = -1 and the other z = 1, which swaps
                        // their depth order on each line.
                        posJenny.z = 1;
                        posBee.z = -1;
                    }
                    else
                    {
                        text.text = "Don't worry Barry.\nLeave it to me!";

                        posJenny.z = -1;
                        posBee.z = 1;
                    }

                    jenny.transform.localPosition = posJenny;
                    bee.transform.localPosition = posBee;

                    StartCoroutine("CoNextStepTimer");
                }
                break;
            // Step 2 or higher closes the dialogue.
            default:
                Close();
                break;
        }
    }

    public void OnClickNext(tk2dUIItem item)
    {
        ++step;
        SetMessage();
    }

    IEnumerator CoNextStepTimer()
    {
        float time = 0f;

        // Five one-second waits, so a line advances about five seconds after it appears if no tap
        // comes.
        while(time < 5f)
        {
            yield return new WaitForSeconds(1f);
            time += 1;
        }

        ++step;
        SetMessage();
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
}
