/*
 * Drives UI motion with DOTween. Two components animate their own transform, one on start and one
 * on demand. A star component starts a shine on its Image. The static Anim class builds and
 * returns Sequences that scale, rotate, move and fade. Several Anim methods capture the
 * transform's current scale, rotation or position when called and tween relative to it, so
 * whatever pose is in effect at call time becomes the rest pose. A loop count of -1 repeats
 * forever.
 */
using System;
using DG.Tweening;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floats its object up to a random local Y and repeats forever, starting again from the original
/// position each cycle.
/// </summary>
public class AnimMoveUp : MonoBehaviour
{
    private void Start()
    {
        // The int overload of Random.Range excludes the upper bound, so targetY is 160 to 299; the
        // float ranges for duration and delay include both ends.
        var targetY = UnityEngine.Random.Range(160, 300);
        var duration = UnityEngine.Random.Range(3.5f, 5f);
        var delay = UnityEngine.Random.Range(0.6f, 1.2f);
        // With DOTween's default restart loop type, each cycle jumps back to the starting Y and
        // climbs again, and the delay applies only before the first cycle.
        transform.DOLocalMoveY(targetY, duration).SetDelay(delay).SetLoops(-1);
    }

    private void PlayAnim()
    {
        var targetY = UnityEngine.Random.Range(160, 300);
        var duration = UnityEngine.Random.Range(3.5f, 5f);
        var delay = UnityEngine.Random.Range(0.6f, 1.2f);
        transform.DOLocalMoveY(targetY, duration).SetDelay(delay).SetLoops(1).OnComplete(() => { PlayAnim(); });
    }
}

/// <summary>
/// Spins its object about Z on demand, one full turn every 0.5 seconds until stopped.
/// </summary>
public class RotateSelf : MonoBehaviour
{
    /// <summary>
    /// Holds the running spin; non-null means a spin is active, which keeps StartRotate from
    /// stacking a second one.
    /// </summary>
    private Tweener m_Anim;

    public void StartRotate()
    {
        if (m_Anim == null)
        {
            // FastBeyond360 makes the 360 target a full turn rather than no movement, and -1 loops
            // repeat it forever.
            m_Anim = 
transform.DOLocalRotate(new Vector3(0f, 0f, 360), 0.5f, RotateMode.FastBeyond360).SetLoops(-1);
        }
    }

    public void EndRotate()
    {
        if (m_Anim != null)
        {
            // DOKill stops every tween on this transform, not just the spin, and leaves the
            // rotation wherever it stopped.
            transform.DOKill();
            m_Anim = null;
        }
    }
}

namespace SydaTia.Game
{
    /// <summary>
    /// Makes an Image twinkle by starting Anim.PlayShine on the Image of the same object in Start.
    /// </summary>
    public class StarSprite : MonoBehaviour
    {
        private Image m_Image;

        private void Start()
        {
            m_Image = GetComponent<Image>();
            // The random delay of 0.1 to 1.7 seconds spreads several stars out so they do not
            // blink in step.
            Anim.PlayShine(m_Image, 0.8f, RandomHelper.Range(0.1f, 1.7f), RandomHelper.Range(0.9f, 1.2f));
        }
    }

    /// <summary>
    /// Static helpers that build DOTween Sequences on a given transform or Image and return them,
    /// so callers can kill or chain them.
    /// </summary>
    public class Anim
    {
        /// <summary>
        /// 产生按钮膨胀动画
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="duration">duration</param>
        /// <param name="delay">delay</param>
        /// <param name="loop">默认为-1是无限循环，非-1值跟随次数</param>
        public static Sequence PlayBreathEffect(Transform transform, float duration, float delay, int loop = -1)
        {
            // The rest scale is captured, then the object is shrunk to 95%; the sequence grows it
            // to 110% and back to 95%, e.g. scale 1 → 0.95 → 1.1 → 0.95. Calling again on the same
            // object captures the shrunk scale, so the pulse becomes smaller (0.95 × 0.95 =
            // 0.9025).
            var oldV = transform.localScale;
            var newV = oldV * 0.95f;
            transform.localScale = newV;
            return DOTween.Sequence()
                .Append(transform.DOScale(oldV * 1.1f, duration).SetEase(Ease.InOutSine))
                .Append(transform.DOScale(newV, duration).SetEase(Ease.InOutSine))
                .SetLoops(loop)
                .SetEase(Ease.Linear)
                .SetDelay(delay);
        }

        public static Sequence PlayJellyEffect(Transform transform, float s, float dur, int loop = -1)
        {
            // Makes a quick 0.1 s swell to s times the captured scale and back, e.g. s = 1.2 on
            // scale 1 gives 1 → 1.2 → 1.
            var oldV = transform.localScale;

            return DOTween.Sequence()
                .Append(transform.DOScale(oldV * s, 0.1f))
                .Append(transform.DOScale(oldV, 0.1f))
                .SetLoops(loop)
                .SetEase(Ease.InOutBounce);
        }

        /// <summary>
        /// 产生缩放闪烁动画
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="dur">dur</param>
        public static Sequence PlayShakeEffect(Transform transform, float dur)
        {
            // Scales from a fixed base of one rather than the current scale, so the object ends at
            // scale 1 whatever it was before; it runs once, going to 1.1 and then to 1.
            var oldV = Vector3.one;
            return DOTween.Sequence()
                .Append(transform.DOScale(oldV * 1.1f, dur))
                .Append(transform.DOScale(oldV, dur))
                .SetLoops(1)
                .SetEase(Ease.OutBack);
        }

        /// <summary>
        /// 产生旋转闪烁动画,左右晃动(反方向)
        /// </summary>
        /// <param name="transform">transform</param>
        /// <param name="degree">degree</param>
        /// <param name="duration">duration</param>
        /// <param name="loop">loop</param>
        public static Sequence PlayRotateEffect(Transform transform, float degree, float duration, int loop = -1)
        {
            // Turns by degree around local Z from the current angle, returns to the captured
            // angle, then turns the same amount the other way and returns again, e.g. degree 10
            // gives 0 → 10 → 0 → -10 → 0 in four steps of duration each.
            var old = transform.localRotation;
            return DOTween.Sequence()
                .Append(transform.DOLocalRotate(new Vector3(0f, 0f, degree), duration, RotateMode.LocalAxisAdd))
                .Append(transform.DOLocalRotate(old.eulerAngles, duration, RotateMode.Fast))
                .Append(transform.DOLocalRotate(new Vector3(0f, 0f, -degree), duration,
                    RotateMode.LocalAxisAdd))
                .Append(transform.DOLocalRotate(old.eulerAngles, duration, RotateMode.Fast))
                .SetLoops(loop);
        }

        public static Sequence PlayLargenEffect(Transform transform, float duration)
        {
            // Resets the object to scale zero with a transparent white Image, then grows it to 1.3
            // and fades it out. The 0.3 fade-in is a separate tween outside the sequence, so it
            // starts at once and runs alongside the growth. Requires an Image on the same object.
            transform.localScale = Vector3.zero;
            var image = transform.GetComponent<Image>();
            image.color = new Color(1, 1, 1, 0);
            image.DOFade(0.3f, duration);
            return DOTween.Sequence()
                .Append(transform.DOScale(Vector3.one * 1.3f, duration))
                .Append(image.DOFade(0, duration))
                .SetEase(Ease.Linear)
                .SetLoops(1);
        }

        /// <summary>
        /// Moves to an absolute local X; with -1 loops of the default restart type, it jumps back
        /// to the starting X each cycle.
        /// </summary>
        public static Sequence PlayMoveX(Transform transform, float endPos, float duration)
        {
            return
                DOTween.Sequence()
                    .Append(transform.DOLocalMoveX(endPos, duration))
                    .SetEase(Ease.Linear)
                    .SetLoops(-1);
        }

        public static Sequence PlayMoveY(Transform transform, float endPos, float duration)
        {
            // DOKill(false) stops tweens already running on this transform without completing
            // them, so they do not fight the new move, which runs once to an absolute local Y.
            transform.DOKill(false);
            var old = transform.localPosition;

            return
                DOTween.Sequence()
                    .Append(transform.DOLocalMoveY(endPos, duration))
                    .SetEase(Ease.Linear)
                    .SetLoops(1);
        }

        public static Sequence PlayMoveUpDown(Transform transform, float range, float duration)
        {
            // Bobs around the captured Y, e.g. y 0 and range 20 gives 20 → 0 → -20 → 0, with one
            // cycle taking four times duration and looping forever.
            var old = transform.localPosition;
            return DOTween.Sequence()
                .Append(transform.DOLocalMoveY(old.y + range, duration))
                .Append(transform.DOLocalMoveY(old.y, duration))
                .Append(transform.DOLocalMoveY(old.y - range, duration))
                .Append(transform.DOLocalMoveY(old.y, duration))
                .SetEase(Ease.Linear)
                .SetLoops(-1);
        }

        public static Sequence PlayPingPongMoveX(Transform transform, float range, float duration)
        {
            // Follows the same pattern on X; the 0.3 s delay applies only before the first cycle.
            var old = transform.localPosition;
            return DOTween.Sequence()
                .Append(transform.DOLocalMoveX(old.x + range, duration))
                .Append(transform.DOLocalMoveX(old.x, duration))
                .Append(transform.DOLocalMoveX(old.x - range, duration))
                .Append(transform.DOLocalMoveX(old.x, duration))
                .SetEase(Ease.Linear)
                .SetLoops(-1)
                .SetDelay(0.3f);
        }

        //产生星光
        public static Sequence PlayShine(Image image, float dur, float delay, float scale)
        {
            // The star starts invisible at scale zero. The fade-in is a separate tween that starts
            // at once, while the sequence waits for delay, then grows the star to full scale,
            // fades it to zero and loops forever.
            image.gameObject.transform.localScale = Vector3.zero;
            image.color = new Color(1, 1, 1, 0);
            image.DOFade(1, dur);
            return DOTween.Sequence()
                .Append(image.gameObject.transform.DOScale(Vector3.one, dur))
                .Append(image.DOFade(0, dur))
                .SetEase(Ease.InOutQuad)
                .SetLoops(-1)
                .SetDelay(delay);
        }
    }
}
