/*
 * Reports a tap on a board cell by firing the click event with its grid point.
 */
using UnityEngine;

public class PanelTracker : MonoBehaviour
{
    #region CONFIG

    public Point PT = default(Point);

    #endregion

    void OnEnable()
    {
        JMFUtils.autoScale(gameObject);
    }

    void OnMouseUpAsButton()
    {
        JMFRelay.FireOnClickPanel(PT);
    }
}
