// Stand-in for DOTween (DG.Tweening): the DO* shortcuts that make a tween on a Transform,
// RectTransform, Graphic or Text.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform _target, Vector2 _endValue, float _duration)
        {
            return new Tweener(_target, _duration, () =>
            {
                Vector2 from = _target.anchoredPosition;
                return _t => _target.anchoredPosition = from + (_endValue - from) * _t;
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform _target, float _endValue, float _duration)
        {
            return To(_target, () => _target.anchoredPosition.y, _v => _target.anchoredPosition = new Vector2(_target.anchoredPosition.x, _v), _endValue, _duration);
        }

        // Tweens the alpha only.
        public static Tweener DOFade(this Graphic _target, float _endValue, float _duration)
        {
            return To(_target, () => _target.color.a, _v => _target.color = new Color(_target.color.r, _target.color.g, _target.color.b, _v), _endValue, _duration);
        }

        // To a uniform scale of _endValue.
        public static Tweener DOScale(this Transform _target, float _endValue, float _duration)
        {
            return new Tweener(_target, _duration, () =>
            {
                Vector3 from = _target.localScale;
                return _t => _target.localScale = from + (Vector3.one * _endValue - from) * _t;
            });
        }

        public static Tweener DOLocalMoveX(this Transform _target, float _endValue, float _duration)
        {
            return To(_target, () => _target.localPosition.x, _v => _target.localPosition = new Vector3(_v, _target.localPosition.y, _target.localPosition.z), _endValue, _duration);
        }

        public static Tweener DOLocalMoveY(this Transform _target, float _endValue, float _duration)
        {
            return To(_target, () => _target.localPosition.y, _v => _target.localPosition = new Vector3(_target.localPosition.x, _v, _target.localPosition.z), _endValue, _duration);
        }

        public static Tweener DOLocalMoveZ(this Transform _target, float _endValue, float _duration)
        {
            return To(_target, () => _target.localPosition.z, _v => _target.localPosition = new Vector3(_target.localPosition.x, _target.localPosition.y, _v), _endValue, _duration);
        }

        // Shows _endValue letter by letter, each once the progress is within half a letter of it.
        // Rich-text tags count as letters here, and there is no scrambling.
        public static Tweener DOText(this Text _target, string _endValue, float _duration, bool _richTextEnabled, ScrambleMode _scrambleMode)
        {
            return new Tweener(_target, _duration, () => _t => _target.text = _endValue.Substring(0, (int)(_endValue.Length * _t + 0.5f)));
        }

        // A tween of one float, read from _get at the start and written through _set.
        static Tweener To(Component _target, Func<float> _get, Action<float> _set, float _endValue, float _duration)
        {
            return new Tweener(_target, _duration, () =>
            {
                float from = _get();
                return _t => _set(from + (_endValue - from) * _t);
            });
        }
    }
}
