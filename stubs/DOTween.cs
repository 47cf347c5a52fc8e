// Stand-in for DOTween (DG.Tweening): Init, SetCapacity, LogBehaviour and Transform.DOMove with OnComplete.
// A hidden object kept across scenes moves each tween a little every frame in scaled time, easing out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public class DOTweenSettings
    {
        /// <summary>
        /// Both capacities are ignored here; DOTween reserves room for that many tweens and
        /// sequences.
        /// </summary>
        public DOTweenSettings SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new();
        static GameObject runner;

        /// <summary>
        /// The three arguments are ignored in this stub; DOTween applies them as its global
        /// options.
        /// </summary>
        public static DOTweenSettings Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            if (!runner)
            {
                tweens.Clear();
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(runner);
            }
            return new DOTweenSettings();
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var t in DOTween.tweens.ToList())
            {
                if (!t.target) { DOTween.tweens.Remove(t); continue; }
                t.elapsed = Mathf.Min(t.elapsed + Time.deltaTime, t.duration);
                float k = t.duration > 0 ? t.elapsed / t.duration : 1;
                t.target.position = t.from + (t.to - t.from) * (k * (2 - k));
                if (k < 1) continue;
                DOTween.tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var t = new Tween { target = target, from = target.position, to = endValue, duration = duration };
            DOTween.tweens.Add(t);
            return t;
        }
    }
}
