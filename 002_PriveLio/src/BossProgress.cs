/*
 * Draws the boss health bar. SetProgress splits a fixed bar width into one block per health point,
 * sizes the foreground mask to the angry part and places divider bars between the blocks. Each
 * relayed health change widens the damage mask to cover the lost blocks. On damage it also flashes
 * a particle at the health edge, in the match colour, for one second. Health events rely on the
 * block size that SetProgress computes.
 */
using PriveLio;
using PriveLio.Diagnostics;
using UnityEngine;

public class BossProgress : MonoBehaviour
{
    public tk2dUIMask       progressFgMask  = null;
    public tk2dUIMask       progressMask    = null;
    public ParticleSystem   particle        = null;
    public GameObject[]     bars            = null;

    private float   blockSize;
    private float   blockPixelSize;
    private int     bossHealth;

    /// <summary>
    /// Bar width in local units and in pixels. SetProgress divides both by the boss health.
    /// </summary>
    private float   maxX             = 4.09f;
    private float   maxPixelX        = 196;

    /// <summary>
    /// Indexed by matchColor 0 to 5, with entry 6 used when matchColor is -1.
    /// </summary>
    private Color[] colors          =
    {
        new Color(0.9607843f, 0.24705882f, 0.3372549f, 1f),
        new Color(0.8f, 0.7882353f, 0.2f, 1f),
        new Color(0.4745098f, 0.9607843f, 0.5137255f, 1f),
        new Color(0.21568628f, 0.7294118f, 1f, 1f),
        new Color(0.84313726f, 0f, 0.85882354f, 1f),
        new Color(0.9411765f, 0.49803922f, 0.0627451f, 1f),
        new Color(0.9843137f, 1f, 0f, 1f)
    };

    void OnEnable()
    {
        particle.gameObject.SetActive(false);
        JMFRelay.OnChangeBossHealth += OnChangeBossHealth;
    }
    public void OnDisable()
    {
        JMFRelay.OnChangeBossHealth -= OnChangeBossHealth;
    }

    public void SetProgress()
    {
        bossHealth      = JMFUtils.GM.CurrentLevel.bossHealth;

        int angryHealth = JMFUtils.GM.CurrentLevel.bossAngryHealth;
        // With health 10, blockPixelSize is 19.6 and blockSize is 0.409. A health of zero gives
        // infinite float sizes rather than an error.
        blockPixelSize  = maxPixelX / bossHealth;
        blockSize       = maxX / bossHealth;

        // The foreground covers the first angryHealth blocks; with 3 of 10 its width is 1.227.
        progressFgMask.size   = new Vector2(blockSize * angryHealth, 1f);
        progressMask.size     = new Vector2(0f, 1f);

        progressFgMask.Build();
        progressMask.Build();

        // A bar of health blocks needs health - 1 dividers, and any spare bars are hidden.
        Debugger.Assert(bars.Length >= (bossHealth - 1), "BossHealth > progressBar : " + JMFUtils.GM.CurrentLevel.GlobalIndex);

        for (int i = 0, max = bars.Length; i < max; i++)
        {
            if (i < (bossHealth - 1))
            {
                // Divider i sits at the right edge of block i + 1, so with health 10 the first
                // divider is at 0.409.
                bars[i].transform.localPosition = new Vector3(blockSize * (i + 1), 0, 0);
                bars[i].SetActive(true);
            }
            else
            {
                bars[i].SetActive(false);
            }
        }
    }
    #region event
    private void OnChangeBossHealth(int health, int matchColor)
    {
        // The width follows the health lost so far; going from 10 down to 7 gives 3 blocks, a
        // width of 1.227.
        progressMask.size     = new Vector2(blockSize * (bossHealth - health), 1f);
        progressMask.Build();

        if (bossHealth > health)
        {
            if (matchColor == -1)
                particle.startColor    = colors[6];
            else
                particle.startColor    = colors[matchColor];

            particle.gameObject.SetActive(true);
            // The particle sits where the remaining health ends, counted from -2.05. Health 7 of
            // 10 gives -2.05 + 2.863 = 0.813.
            float posX = -2.05f + blockSize * health;
            particle.transform.localPosition = new Vector3(posX, -0.89f, -3f);

            // Each hit replaces any pending hide with a new one after 1 s, so the particle
            // stays a full second after the latest hit.
            CancelInvoke("DisableParticle");
            Invoke("DisableParticle", 1f);
        }
    }

    private void DisableParticle()
    {
        particle.gameObject.SetActive(false);
    }
    #endregion
}
