/*
 * Locks sandbox campaign buttons 2 to 7 whose preceding battle is not won, using the cached
 * results in SandBoxBattlesCampaignProgress. On each enable, if battle N is not won, image N+1
 * ignores pointer input and animator N+1 plays ButtonDeactivated. Battle 1 has no fields here and
 * is never locked.
 */
using UnityEngine;
using UnityEngine.UI;
public class SandboxBattlesCampaignMenu : MonoBehaviour
{
    /// <summary>
    /// An image and an animator with the same number belong to one button, and both must be
    /// assigned.
    /// </summary>
    public Image image2;
    public Image image3;
    public Image image4;
    public Image image5;
    public Image image6;
    public Image image7;

    public Animator buttonAnimator2;
    public Animator buttonAnimator3;
    public Animator buttonAnimator4;
    public Animator buttonAnimator5;
    public Animator buttonAnimator6;
    public Animator buttonAnimator7;

    /// <summary>
    /// The results come from static caches filled in SandBoxBattlesCampaignProgress.Awake. Before
    /// that runs, every cached value is 0. Buttons are only locked here, never unlocked.
    /// </summary>
    void OnEnable()
    {
        if (!SandBoxBattlesCampaignProgress.isBattle1Won())
        {
            image2.raycastTarget = false;
            buttonAnimator2.Play("ButtonDeactivated");
        }
        if (!SandBoxBattlesCampaignProgress.isBattle2Won())
        {
            image3.raycastTarget = false;
            buttonAnimator3.Play("ButtonDeactivated");
        }
        if (!SandBoxBattlesCampaignProgress.isBattle3Won())
        {
            image4.raycastTarget = false;
            buttonAnimator4.Play("ButtonDeactivated");
        }
        if (!SandBoxBattlesCampaignProgress.isBattle4Won())
        {
            image5.raycastTarget = false;
            buttonAnimator5.Play("ButtonDeactivated");
        }
        if (!SandBoxBattlesCampaignProgress.isBattle5Won())
        {
            image6.raycastTarget = false;
            buttonAnimator6.Play("ButtonDeactivated");
        }
        // Battle 6 gates the last button, number 7.
        if (!SandBoxBattlesCampaignProgress.isBattle6Won())
        {
            image7.raycastTarget = false;
            buttonAnimator7.Play("ButtonDeactivated");
        }
    }
}
