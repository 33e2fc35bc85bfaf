// Stand-in for MonoGame.Extended.Tweening.EasingFunctions (MonoGame.Extended is not served by
// NuGet here): only the two easing curves the game calls, on progress 0..1.
using System;

namespace MonoGame.Extended.Tweening
{
    public static class EasingFunctions
    {
        public static float QuadraticInOut(float value) =>
            value < 0.5f ? 2f * value * value : 1f - 2f * (1f - value) * (1f - value);

        public static float ElasticOut(float value) =>
            value <= 0f ? 0f : value >= 1f ? 1f : (float)(Math.Pow(2, -10 * value) * Math.Sin((value - 0.075) * (2 * Math.PI) / 0.3) + 1);
    }
}
