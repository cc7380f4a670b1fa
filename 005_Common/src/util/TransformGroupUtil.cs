/*
 * Returns the first transform of the requested type in the group. When none exists, it appends a
 * new one, so the new transform applies after any transforms already in the group.
 */
using System.Windows.Media;

namespace Common.util
{
    /// <summary>
    /// 取TransformGroup中该类型的变换，没有则新建并加入组
    /// </summary>
    public class TransformGroupUtil
    {
        public static ScaleTransform GetScaleTransform(TransformGroup tg)
        {
            return getOrAdd<ScaleTransform>(tg);
        }

        public static TranslateTransform GetTranslateTransform(TransformGroup tg)
        {
            return getOrAdd<TranslateTransform>(tg);
        }

        public static RotateTransform GetRotateTransform(TransformGroup tg)
        {
            return getOrAdd<RotateTransform>(tg);
        }

        private static T getOrAdd<T>(TransformGroup tg) where T : Transform, new()
        {
            foreach (Transform transform in tg.Children)
            {
                // The test also accepts subclasses of T.
                if (transform is T) return (T)transform;
            }
            T created = new T();
            // The group must not be frozen, since the transform is added to it.
            tg.Children.Add(created);
            return created;
        }
    }
}
