/*
 * Shows a pooled floating number for points earned. It colours the text from a fixed palette,
 * raises it to y 0.4 over one second and fades it out during the last 0.3 seconds. It then returns
 * itself to BMPool when the tween sequence completes. Reset puts the text back at the local origin
 * and on the ThrowBlock sorting layer before the object is reused.
 */
using TMPro;
using PriveLio;
using UnityEngine;
using Holoville.HOTween;

public class BlockPoint : BMRecycler
{
    public TextMeshPro text;

    /// <summary>
    /// Palette indexed by colorIndex, so only indices 0 to 7 are valid, and any other index throws.
    /// </summary>
    private readonly Color[] colors = new Color[]
    {
        new Color(1f, 0.25f, 0.25f, 1f),
        new Color(1f, 0.94f, 0f, 1f),
        new Color(0.30f, 0.99f, 0.21f, 1f),
        new Color(0f, 0.8f, 1f, 1f),
        new Color(0.99f, 0.28f, 1f, 1f),
        new Color(1f, 0.55f, 0.11f, 1f),
        new Color(1f, 1f, 1f, 1f),
        new Color(1f, 0.31f, 0.87f, 1f)
    };

    public override void Reset()
    {
        base.Reset();
        text.transform.localPosition = Vector3.zero;
        text.GetComponent<MeshRenderer>().sortingLayerName = "ThrowBlock";
    }

    public void ShowPoint(int colorIndex, int point)
    {
        text.color  = colors[colorIndex];
        text.text   = string.Format("{0}", point);
        // Numbers of four or more digits use the smaller size, so 999 shows at size 9 and 1000 at
        // size 7.
        text.fontSize = (point < 1000) ? 9 : 7;

        Color c     = text.color;
        c.a         = 0f;

        // The completion callback releases the object itself, so a caller should not abandon it
        // again.
        var sequence = new Sequence(new SequenceParms().OnComplete(() => { BMPool.Abandon(gameObject); }));

        Vector3 v   = text.transform.localPosition;
        v.y         = 0.4f;

        TweenParms tp = new TweenParms().Prop("localPosition", v).Ease(EaseType.EaseOutQuad);
        sequence.Append(HOTween.To(text.transform, 1f, tp));

        tp = new TweenParms().Prop("color", c).Ease(EaseType.EaseOutQuad);
        // The fade starts at 0.7 s and lasts 0.3 s, so it ends together with the one-second rise.
        sequence.Insert(0.7f, HOTween.To(text, 0.3f, "color", c));

        sequence.Play();
    }

    public void ShowQuestPoint(int colorIndex, int point, string format)
    {
        text.color = colors[colorIndex];
        // format is a composite format string whose {0} receives point; for example, "+{0}" with
        // 30 gives "+30".
        text.text = string.Format(format, point);
        text.fontSize = 11.5f;

        Color c = text.color;
        c.a = 0f;

        var sequence = new Sequence(new SequenceParms().OnComplete(() => { BMPool.Abandon(gameObject); }));

        Vector3 v = text.transform.localPosition;
        v.y = 0.4f;

        TweenParms tp = new TweenParms().Prop("localPosition", v).Ease(EaseType.EaseOutQuad);
        sequence.Append(HOTween.To(text.transform, 1f, tp));

        tp = new TweenParms().Prop("color", c).Ease(EaseType.EaseOutQuad);
        sequence.Insert(0.7f, HOTween.To(text, 0.3f, "color", c));

        sequence.Play();
    }
}
