// Stands in for DOTween's UI module (DOTweenModuleUI): tweens of UI components.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static partial class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            TweenerCore<float, float, FloatOptions> t = DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration);
            t.target = target;
            return t;
        }
    }
}
