/*
 * Fades a button's background and its optional text and image parts from transparent to white,
 * tagging each tween with its game object's instance ID so a later reset can finish it first.
 */
using DG.Tweening;
using UnityEngine;

public class ClearPopupButton : MonoBehaviour
{
    public BoxCollider buttonCollider;
    public tk2dSprite buttonSprite;

    public tk2dTextMesh textSprite;
    public TMPro.TextMeshPro tmPro;
    public tk2dSprite imageSprite;

    /// <summary>
    /// Finishes any running fade, disables the collider and makes every assigned part fully
    /// transparent; parts left null in the inspector are skipped.
    /// </summary>
    public void ResetButton()
    {
        // Completing first snaps an unfinished fade to its end, so the transparent color set below
        // is not overwritten by a tween that is still running.
        DOTween.Complete(this.buttonSprite.gameObject.GetInstanceID());
        this.buttonCollider.enabled = false;
        this.buttonSprite.color = new Color(1f, 1f, 1f, 0);

        if (this.textSprite != null)
        {
            DOTween.Complete(this.textSprite.gameObject.GetInstanceID());
            this.buttonCollider.enabled = false;
            this.textSprite.color = new Color(1f, 1f, 1f, 0);
        }
        if (this.tmPro != null)
        {
            DOTween.Complete(this.tmPro.gameObject.GetInstanceID());
            this.buttonCollider.enabled = false;
            this.tmPro.color = new Color(1f, 1f, 1f, 0);
        }
        if (this.imageSprite != null)
        {
            DOTween.Complete(this.imageSprite.gameObject.GetInstanceID());
            this.buttonCollider.enabled = false;
            this.imageSprite.color = new Color(1f, 1f, 1f, 0);
        }
    }

    /// <summary>
    /// Each part animates from alpha 0 to opaque white over duration with an ease-in curve; the
    /// collider stays disabled, because nothing here turns it back on.
    /// </summary>
    public void FadeIn(float duration)
    {
        this.ResetButton();

        // Copied into a local so each lambda captures its own component reference.
        tk2dSprite bSprite = this.buttonSprite;
        DOTween.To(() => bSprite.color, x => bSprite.color = x, Color.white, duration)
            .SetEase(Ease.InQuad)
            .SetId(bSprite.gameObject.GetInstanceID());

        if (this.textSprite != null)
        {
            tk2dTextMesh tSprite = this.textSprite;
            DOTween.To(() => tSprite.color, x => tSprite.color = x, Color.white, duration)
                .SetEase(Ease.InQuad)
                .SetId(tSprite.gameObject.GetInstanceID());
        }
        if (this.tmPro != null)
        {
            TMPro.TextMeshPro tmSprite = this.tmPro;
            DOTween.To(() => tmSprite.color, x => tmSprite.color = x, Color.white, duration)
                .SetEase(Ease.InQuad)
                .SetId(tmSprite.gameObject.GetInstanceID());
        }
        if (this.imageSprite != null)
        {
            tk2dSprite iSprite = this.imageSprite;
            DOTween.To(() => iSprite.color, x => iSprite.color = x, Color.white, duration)
                .SetEase(Ease.InQuad)
                .SetId(iSprite.gameObject.GetInstanceID());
        }
    }
}
