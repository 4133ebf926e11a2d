/*
 * Plays a blood overlay in four timed stages. SetTime stores four moments in seconds since the
 * component was last enabled. Update advances the state field against the accumulated clock and
 * starts each stage's tweeners once its moment is reached. Stored times survive reuse, while
 * OnEnable restarts playback.
 */
using UnityEngine;

public class BloodEffect : MonoBehaviour
{
    public UITweener FirstTweener1;

    public UITweener FirstTweener2;

    public UITweener SecondTweener1;

    public UITweener SecondTweener2;

    public UITweener SecondTweener3;

    public UITweener ThirdTweener1;

    public UITweener ThirdTweener2;

    public UITweener UIWidgerTweener;

    private UIWidget uiWidget;

    private float firstTime;

    private float secondTime;

    private float thirdTime;

    private float fourTime;

    private float currentTime;

    /// <summary>
    /// Stage index 0..4: each of 0..3 waits for one threshold, and 4 means every tweener has been
    /// started.
    /// </summary>
    private int state;

    private void Awake()
    {
        uiWidget = gameObject.GetComponent<UIWidget>();
    }

    /// <summary>
    /// Rewinds every tweener and the clock so a reused overlay plays again from stage 0.
    /// </summary>
    private void OnEnable()
    {
        FirstTweener1.ResetToBeginning();
        FirstTweener2.ResetToBeginning();
        SecondTweener1.ResetToBeginning();
        SecondTweener2.ResetToBeginning();
        SecondTweener3.ResetToBeginning();
        ThirdTweener1.ResetToBeginning();
        ThirdTweener2.ResetToBeginning();
        UIWidgerTweener.ResetToBeginning();
        state = 0;
        currentTime = 0;
    }

    /// <summary>
    /// The values are absolute times on the same clock, not gaps between stages, so they are meant
    /// to be in nondecreasing order. With SetTime(0.2f, 0.5f, 0.9f, 1.5f), UIWidgerTweener starts
    /// 1.5 s after enabling. Times that are never set stay 0, so every stage fires on consecutive
    /// frames.
    /// </summary>
    public void SetTime(float time1, float time2, float time3, float time4)
    {
        firstTime = time1;
        secondTime = time2;
        thirdTime = time3;
        fourTime = time4;
    }

    private void Update()
    {
        currentTime += Time.deltaTime;
        // At most one stage advances per frame. If one long frame passes several thresholds, the
        // later stages start on the following frames.
        switch (state)
        {
            case 0:
                if (currentTime >= firstTime)
                {
                    FirstTweener1.Play();
                    FirstTweener2.Play();
                    state = 1;
                }
                break;
            case 1:
                if (currentTime >= secondTime)
                {
                    SecondTweener1.Play();
                    SecondTweener2.Play();
                    SecondTweener3.Play();
                    state = 2;
                }
                break;
            case 2:
                if (currentTime >= thirdTime)
                {
                    ThirdTweener1.Play();
                    ThirdTweener2.Play();
                    state = 3;
                }
                break;
            case 3:
                if (currentTime >= fourTime)
                {
                    UIWidgerTweener.Play();
                    state = 4;
                }
                break;
            case 4:
                break;
        }
    }
}
