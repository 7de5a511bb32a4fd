// Stand-in for DOTween (DG.Tweening): DOTween, Tween, Tweener, Sequence and their enums; a runner
// script advances every playing tween once per engine frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Unset is what an unset field holds; it plays as OutQuad, the default ease.
    public enum Ease
    {
        Unset = 0,
        Linear,
        InQuad,
        OutQuad,
        OutExpo
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum LogBehaviour
    {
        ErrorsOnly
    }

    public enum ScrambleMode
    {
        None
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static TweenRunner runner;

        // Nothing to set up: the runner is made on first need.
        public static void Init(bool _recycleAllByDefault, bool _useSafeMode, LogBehaviour _logBehaviour)
        {
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Puts a tween at the back of the queue; makes the runner if there is none or it was destroyed.
        internal static void Queue(Tween _tween)
        {
            running.Remove(_tween);
            running.Add(_tween);
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]", typeof(TweenRunner));
                Object.DontDestroyOnLoad(go);
                runner = go.GetComponent<TweenRunner>();
            }
        }

        // Advances the playing tweens in queue order; tweens made meanwhile wait for the next frame.
        internal static void Advance(float _deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.isPlaying && !t.isNested)
                {
                    t.Goto(t.elapsed + _deltaTime);
                }
            }
            running.RemoveAll(t => t.isDone || t.isNested);
        }
    }

    // The runner's object is kept across scene loads.
    sealed class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Advance(Time.deltaTime);
        }
    }

    public abstract class Tween
    {
        TweenCallback onComplete;
        internal bool isPlaying = true;
        internal bool isDone;
        internal bool isNested;
        internal float elapsed;

        // Every tween plays by itself from the next frame, unless it goes into a sequence.
        internal Tween()
        {
            DOTween.Queue(this);
        }

        // Time to the end, loops included; infinity for endless loops.
        internal abstract float Length { get; }

        // Shows the state at _time; false if the target is gone.
        internal abstract bool Render(float _time);

        public Tween OnComplete(TweenCallback _action)
        {
            onComplete = _action;
            return this;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        // Requeued after the tweens made while paused, so they set their values first (StoryAnimation).
        public void Play()
        {
            if (!isPlaying && !isDone)
            {
                isPlaying = true;
                if (!isNested)
                {
                    DOTween.Queue(this);
                }
            }
        }

        // Jumps to the end (the end of one loop for endless loops) and calls OnComplete.
        public void Complete()
        {
            Goto(float.PositiveInfinity);
        }

        internal void Goto(float _time)
        {
            if (isDone)
            {
                return;
            }
            elapsed = _time;
            if (!Render(_time))
            {
                // The target was destroyed: killed silently, as in safe mode.
                isDone = true;
                return;
            }
            if (_time >= Length)
            {
                isDone = true;
                onComplete?.Invoke();
            }
        }
    }

    // Moves one value of a target. The start value is taken on the first update.
    public sealed class Tweener : Tween
    {
        readonly Object target;
        readonly float duration;
        readonly Func<Action<float>> startup;
        Action<float> setter;
        Ease ease;
        int loops = 1;
        LoopType loopType;

        // _startup reads the start value and gives back the setter, which takes the eased progress.
        internal Tweener(Object _target, float _duration, Func<Action<float>> _startup)
        {
            target = _target;
            duration = _duration;
            startup = _startup;
        }

        internal override float Length
        {
            get { return loops < 0 && duration > 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1); }
        }

        public Tweener SetEase(Ease _ease)
        {
            ease = _ease;
            return this;
        }

        // -1 loops forever; Yoyo plays every second loop backwards.
        public Tweener SetLoops(int _loops, LoopType _loopType)
        {
            loops = _loops;
            loopType = _loopType;
            return this;
        }

        internal override bool Render(float _time)
        {
            if (target == null)
            {
                return false;
            }
            if (setter == null)
            {
                setter = startup();
            }
            float progress;
            if (_time >= Length)
            {
                progress = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f;
            }
            else
            {
                int loop = (int)(_time / duration);
                progress = (_time - loop * duration) / duration;
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    progress = 1f - progress;
                }
            }
            setter(Eased(progress));
            return true;
        }

        float Eased(float _t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return _t;
                case Ease.InQuad:
                    return _t * _t;
                case Ease.OutExpo:
                    return _t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * _t);
                default:
                    return _t * (2f - _t);
            }
        }
    }

    // Runs inserted tweens and callbacks at their positions on its own timeline.
    public sealed class Sequence : Tween
    {
        readonly List<(float position, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();

        internal Sequence()
        {
        }

        internal override float Length
        {
            get { return items.Select(_i => _i.position + (_i.tween == null ? 0f : _i.tween.Length)).DefaultIfEmpty(0f).Max(); }
        }

        // From now on the tween is driven by this sequence only and starts at _atPosition.
        public Sequence Insert(float _atPosition, Tween _tween)
        {
            _tween.isNested = true;
            DOTween.running.Remove(_tween);
            items.Add((_atPosition, _tween, null));
            return this;
        }

        public Sequence InsertCallback(float _atPosition, TweenCallback _callback)
        {
            items.Add((_atPosition, null, _callback));
            return this;
        }

        // Each callback runs once, when the time first reaches it.
        internal override bool Render(float _time)
        {
            for (int i = 0; i < items.Count; i++)
            {
                (float position, Tween tween, TweenCallback callback) = items[i];
                if (_time >= position && tween != null)
                {
                    tween.Goto(_time - position);
                }
                else if (_time >= position && callback != null)
                {
                    items[i] = (position, null, null);
                    callback();
                }
            }
            return true;
        }
    }
}
