/*
 * Plays a one-shot hop animation in which randomly placed marshmallows, each paired with a shadow,
 * jump along seven-point local paths before the object turns itself off. ShowAnimation is the
 * entry point. It caches the paths, picks which marshmallows appear and where, activates the
 * object, and then starts a coroutine that builds one HOTween Sequence of squash-and-stretch hops.
 * SetPathPosition instead samples the BezierSpline paths in local space and logs the sampled
 * values whenever they differ from the hard-coded ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using SeltaVex;
using PriveLio;

public class ShowHeel : MonoBehaviour
{
    /// <summary>
    /// The marshmallows and marshmallowShadows arrays are parallel: the shadow at index i belongs
    /// to the marshmallow at index i.
    /// </summary>
    public GameObject[] marshmallows;
    public GameObject[] marshmallowShadows;
    public BezierSpline[] marshmallowPaths;

    /// <summary>
    /// Filled in callback order by SetPosition, the same index pairing a marshmallow with its
    /// shadow; hidden ones are included too.
    /// </summary>
    List<GameObject> tmpMarshmallows;
    List<GameObject> tmpMarshmallowShadows;
    /// <summary>
    /// One array of local points per path, built on the first ShowAnimation call and reused
    /// afterwards.
    /// </summary>
    List<Vector3[]> localPaths;
    /// <summary>
    /// Points per path; it also sets how long the coroutine waits before deactivating.
    /// </summary>
    int dotCnt = 7;

    void OnDisable()
    {
        StopCoroutine("CoShowHeelAnimation");
    }

    public void ShowAnimation()
    {
        // Paths and positions are set before activation, and the object is activated before the
        // coroutine starts, because Unity cannot start a coroutine on an inactive GameObject.
        SetLocalPathPosition();
        SetPosition();

        gameObject.SetActive(true);
        StartCoroutine("CoShowHeelAnimation");
    }

    private void SetLocalPathPosition()
    {
        // Built only once, so edits to marshmallowPaths after the first call are not picked up
        // here.
        if (localPaths == null)
        {
            localPaths = new List<Vector3[]>();
            // The path count follows marshmallowPaths.Length, but only indices 0 to 6 have stored
            // points.
            for (int i = 0, cnt = marshmallowPaths.Length; i < cnt; ++i)
            {
                localPaths.Add(GetPathPosition(i));
            }
        }
    }

    private Vector3[] GetPathPosition(int index)
    {
        // Stays null for any index outside 0 to 6.
        Vector3[] pos = null;

        switch (index)
        {
            case 0:
                pos = new Vector3[] {
                    new Vector3(0.12f,-0.4f,-5f),
                    new Vector3(0.8f,0.65f,-5f),
                    new Vector3(2.05f,0.97f,-5f),
                    new Vector3(3.35f,1.3f,-5f),
                    new Vector3(4.67f,1.67f,-5f),
                    new Vector3(6f,2.07f,-5f),
                    new Vector3(8.61f,2.92f,-5f)
                };
                break;
            case 1:
                pos = new Vector3[] {
                    new Vector3(0.22f,-0.69f,-5f),
                    new Vector3(2.06f,-0.25f,-5f),
                    new Vector3(4f,1.31f,-5f),
                    new Vector3(5.73f,3.26f,-5f),
                    new Vector3(7.33f,5.46f,-5f),
                    new Vector3(8.84f,7.88f,-5f),
                    new Vector3(10.26f,11.12f,-5f)
                };
                break;
            case 2:
                pos = new Vector3[] {
                    new Vector3(0.22f,-0.69f,-5f),
                    new Vector3(2.06f,-0.25f,-5f),
                    new Vector3(4f,1.31f,-5f),
                    new Vector3(5.73f,3.26f,-5f),
                    new Vector3(7.33f,5.46f,-5f),
                    new Vector3(8.84f,7.88f,-5f),
                    new Vector3(10.26f,11.12f,-5f)
                };
                break;
            case 3:
                pos = new Vector3[] {
                    new Vector3(0.62f,-0.72f,-5f),
                    new Vector3(1.69f,0.43f,-5f),
                    new Vector3(3.36f,1.57f,-5f),
                    new Vector3(5.08f,2.8f,-5f),
                    new Vector3(6.7f,4.26f,-5f),
                    new Vector3(7.95f,6.06f,-5f),
                    new Vector3(8.29f,8.86f,-5f)
                };
                break;
            case 4:
                pos = new Vector3[] {
                    new Vector3(0.62f,-0.72f,-5f),
                    new Vector3(1.78f,0.95f,-5f),
                    new Vector3(3.88f,2.26f,-5f),
                    new Vector3(5.69f,3.85f,-5f),
                    new Vector3(6.79f,5.87f,-5f),
                    new Vector3(7.34f,8.06f,-5f),
                    new Vector3(7.57f,11.94f,-5f)
                };
                break;
            case 5:
                pos = new Vector3[] {
                    new Vector3(0.17f,0.5f,-5f),
                    new Vector3(1.25f,0.68f,-5f),
                    new Vector3(2.99f,0.87f,-5f),
                    new Vector3(4.71f,1.08f,-5f),
                    new Vector3(6.29f,1.6f,-5f),
                    new Vector3(7.5f,2.58f,-5f),
                    new Vector3(8.68f,4.42f,-5f)
                };
                break;
            case 6:
                pos = new Vector3[] {
                    new Vector3(0.74f,-0.72f,-5f),
                    new Vector3(1.85f,-0.54f,-5f),
                    new Vector3(3.49f,0.13f,-5f),
                    new Vector3(4.93f,1.15f,-5f),
                    new Vector3(6.17f,2.44f,-5f),
                    new Vector3(7.19f,3.96f,-5f),
                    new Vector3(7.9f,6.05f,-5f)
                };
                break;
        }

        return pos;
    }

    /// <summary>
    /// Rebuilds localPaths by sampling each spline at dotCnt evenly spaced values, converting each
    /// point into the parent's local space, and rounding it to two decimals.
    /// </summary>
    private void SetPathPosition()
    {
        localPaths = new List<Vector3[]>();

        // Offset added to every sampled world point before it is converted.
        Vector3 zero = new Vector3(0f, .2f, -3f);
        // With dotCnt at 7, part is 1/6, so samples fall at 0, 1/6, and so on up to 1.
        float part = 1f / (dotCnt - 1);

        // A pooled item under the same parent serves only as a coordinate converter: placing it at
        // a world position gives the local position; it goes back to the pool at the end.
        LevelItem level = BMPool.GetItem<LevelItem>("Level", transform.parent);

        for (int i = 0; i < marshmallowPaths.Length; i++)
        {
            List<Vector3> path = new List<Vector3>();
            string posStr = string.Empty;

            for (int j = 0; j < dotCnt; j++)
            {
                //점 찍기
                Vector3 pos = marshmallowPaths[i].GetPointByDistance(j * part) + zero;
                level.transform.position = pos;

                // Round-tripping through "N2" rounds each coordinate to two decimals, matching the
                // precision of the stored tables.
                float x = float.Parse(level.transform.localPosition.x.ToString("N2"));
                float y = float.Parse(level.transform.localPosition.y.ToString("N2"));
                float z = float.Parse(level.transform.localPosition.z.ToString("N2"));

                path.Add(new Vector3(x, y, z));

                // Builds initializer text in the same form as GetPathPosition's tables, so a
                // mismatch can be copied from the log.
                posStr += "new Vector3(" + x + "f," + y + "f," + z + "f),";
            }

            bool b = true;

            var storedPath = GetPathPosition(i);
            for (int j = 0; j < storedPath.Length; j++)
            {
                // Vector3's != allows tiny float differences, so only real drift marks the path as
                // changed.
                if (storedPath[j] != path[j])
                {
                    b = false;
                    break;
                }
            }

            if (b == false)
                Debug.LogError(i + " Str : " + posStr);

            // The sampled points replace the stored ones whether or not they matched.
            localPaths.Add(path.ToArray());
        }

        BMPool.Abandon(level.gameObject);
    }

    private void SetPosition()
    {
        // The lists are rebuilt on every call, so earlier selections are discarded.
        tmpMarshmallows = new List<GameObject>();
        tmpMarshmallowShadows = new List<GameObject>();

        Vector3 pos;

        BMTool.ExecuteForEachRandomIndex(0, marshmallows.Length - 1, (i) =>
        {
            tmpMarshmallows.Add(marshmallows[i]);
            tmpMarshmallowShadows.Add(marshmallowShadows[i]);

            // The first three marshmallows handed to the callback are shown; any later ones are
            // deactivated but still added to the lists.
            if (tmpMarshmallows.Count > 3)
            {
                marshmallows[i].SetActive(false);
                marshmallowShadows[i].SetActive(false);
            }
            else
            {
                // Random x in [-1, 1] on the baseline, with the shadow placed 0.6 below.
                pos = new Vector3(Random.Range(-1f, 1f), 0, 0);
                marshmallows[i].transform.localPosition = pos;
                pos.y += -0.6f;
                marshmallowShadows[i].transform.localPosition = pos;

                marshmallows[i].SetActive(true);
                marshmallowShadows[i].SetActive(true);
            }

            return true;
        });
    }

    private IEnumerator CoShowHeelAnimation()
    {
        // Each marshmallow removes its path index from this list, so no two marshmallows share a
        // path.
        List<int> pathIndices = new List<int>(new int[] { 0, 1, 2, 3, 4, 5, 6 });
        Vector3 pos = Vector3.zero;
        Sequence seq = new Sequence();

        for (int i = 0; i < tmpMarshmallows.Count; i++)
        {
            // A random start offset of up to 0.3 seconds staggers the marshmallows.
            float interval = Random.Range(0f, 0.3f);
            int random = Random.Range(0, pathIndices.Count);
            Vector3[] path = localPaths[pathIndices[random]];
            pathIndices.RemoveAt(random);

            for (int j = 0; j < path.Length; j++)
            {
                // Each hop has a 0.375-second slot; for example, an interval of 0.1 and j of 3
                // start the hop at 1.225 seconds.
                float delay = interval + (0.3f + 0.075f) * j;
                pos = path[j];
                // Depth is flattened to 0, and the landing point is raised by 0.1.
                pos.z = 0;
                pos.y += 0.1f;

                // Rise phase, 0.15 seconds: the marshmallow moves 0.5 above the point and
                // stretches to (0.8, 1.2) while its shadow slides under it and narrows.
                Vector3 mPos = new Vector3(pos.x, pos.y + 0.5f, pos.z);
                var tp = new TweenParms().Prop("localPosition", mPos).Ease(EaseType.Linear);
                seq.Insert(delay, HOTween.To(tmpMarshmallows[i].transform, 0.15f, tp));
                tp = new TweenParms().Prop("localScale", new Vector3(0.8f, 1.2f, 1)).Ease(EaseType.Linear);
                seq.Insert(delay, HOTween.To(tmpMarshmallows[i].transform, 0.15f, tp));

                tp = new TweenParms().Prop("localPosition", new Vector3(pos.x, pos.y - 0.6f, pos.z + 0.2f)).Ease(EaseType.Linear);
                seq.Insert(delay, HOTween.To(tmpMarshmallowShadows[i].transform, 0.15f, tp));
                tp = new TweenParms().Prop("localScale", new Vector3(0.8f, 1f, 1)).Ease(EaseType.Linear);
                seq.Insert(delay, HOTween.To(tmpMarshmallowShadows[i].transform, 0.15f, tp));

                // Fall phase, 0.075 seconds: the marshmallow lands on the point squashed to (1.2,
                // 0.8) while its shadow widens.
                tp = new TweenParms().Prop("localPosition", pos).Ease(EaseType.Linear);
                seq.Insert(delay + 0.15f, HOTween.To(tmpMarshmallows[i].transform, 0.075f, tp));
                tp = new TweenParms().Prop("localScale", new Vector3(1.2f, 0.8f, 1f)).Ease(EaseType.Linear);
                seq.Insert(delay + 0.15f, HOTween.To(tmpMarshmallows[i].transform, 0.075f, tp));

                tp = new TweenParms().Prop("localScale", new Vector3(1.2f, 1f, 1f)).Ease(EaseType.Linear);
                seq.Insert(delay + 0.15f, HOTween.To(tmpMarshmallowShadows[i].transform, 0.075f, tp));

                // Recovery, 0.1 seconds from 0.225: both scales return to 1, so a hop ends at
                // 0.325, inside its 0.375 slot.
                tp = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
                seq.Insert(delay + 0.225f, HOTween.To(tmpMarshmallows[i].transform, 0.1f, tp));

                tp = new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.Linear);
                seq.Insert(delay + 0.225f, HOTween.To(tmpMarshmallowShadows[i].transform, 0.1f, tp));

                // Only the first marshmallow's hops play sound, one per point, timed to each hop's
                // start.
                if (i == 0)
                {
                    StartCoroutine(CoPlaySound(delay));
                }
            }
        }

        // All tweens are inserted at absolute times first, and the whole Sequence then starts at
        // once.
        seq.Play();

        // Waits 0.3 + 0.375 × 7 = 2.925 seconds; the last hop starts by 2.55 and ends by 2.875, so
        // every tween finishes before deactivation, which also runs OnDisable.
        yield return new WaitForSeconds(0.3f + (0.3f + 0.075f) * dotCnt);
        gameObject.SetActive(false);
    }

    private IEnumerator CoPlaySound(float delay)
    {
        // Waits out the same delay as the hop it accompanies, so the sound lines up with the jump.
        yield return new WaitForSeconds(delay);

        BMSoundHelper.Play("penguin_jump", false);
    }
}
