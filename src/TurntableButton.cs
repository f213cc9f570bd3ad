/*
 * Animates a turntable button. A child named turntableIn spins one full turn every 2 s with no
 * end, and radDot can pulse. Replaying the turntable animation first cancels existing tweens and
 * resets the counters.
 */
using UnityEngine;

public class TurntableButton : MonoBehaviour
{
    public GameObject radDot;
    public GameObject turntable;
    private int radDotN1;
    private int radDotN2;

    public void PlayTurntableBtnAllAnimation()
    {
        StopTurntableBtnAllAnimation();
        radDotN1 = 0;
        radDotN2 = 0;
        PlayBtnTAnimation();
    }

    public void StopTurntableBtnAllAnimation()
    {
        StopBtnTAnimation();
    }

    public void PlayBtnTAnimation()
    {
        LeanTween.rotateAround(turntable.transform.Find("turntableIn").gameObject, Vector3.back, 360, 2f).setRepeat(-1);
    }

    public void StopBtnTAnimation()
    {
        // Cancels tweens on both objects and restores the outer scale.
        LeanTween.cancel(turntable.gameObject);
        LeanTween.cancel(turntable.transform.Find("turntableIn").gameObject);
        turntable.transform.localScale = Vector3.one;
    }

    public void PlayRadDotAnimation()
    {
        LeanTween.scale(radDot.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(radDot.gameObject, Vector3.one, 0.1f).setOnComplete(() =>
            {
                // radDotN2 paces the pulses, each 0.15 s long. At count 0 it replays at once, and
                // at count 1 it waits 2 s. The result is two quick pulses, then a pause,
                // repeating.
                if (radDotN2 % 2 == 1)
                {
                    LeanTween.delayedCall(radDot.gameObject, 2f, () => {
                        PlayRadDotAnimation();
                    });
                }
                else
                {
                    PlayRadDotAnimation();
                }
                radDotN2++;
            });
        });
    }
    
    public void StopRadDotAnimation()
    {
        // This also cancels the pending 2 s delay, because that delay is registered on the same
        // object.
        LeanTween.cancel(radDot.gameObject);
        radDot.transform.localScale = Vector3.one;
        radDot.gameObject.SetActive(false);
    }
}
