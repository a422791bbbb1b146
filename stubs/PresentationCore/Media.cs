// Stand-in for WPF's imaging (PresentationCore) under Mono: the transforms that the program's
// thumbnail code uses. Only scaling is needed there.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Media
{
    /// <summary>
    /// 画像の変換
    /// </summary>
    public abstract class Transform
    {
        internal abstract double ScaleX { get; }

        internal abstract double ScaleY { get; }
    }

    /// <summary>
    /// 拡大縮小の変換
    /// </summary>
    public sealed class ScaleTransform : Transform
    {
        private readonly double _ScaleX;
        private readonly double _ScaleY;

        public ScaleTransform(double scaleX, double scaleY)
        {
            _ScaleX = scaleX;
            _ScaleY = scaleY;
        }

        internal override double ScaleX { get { return _ScaleX; } }

        internal override double ScaleY { get { return _ScaleY; } }
    }

    /// <summary>
    /// 変換の組み合わせ（子の変換を順に掛け合わせる）
    /// </summary>
    public sealed class TransformGroup : Transform
    {
        private readonly List<Transform> _Children = new List<Transform>();

        public List<Transform> Children { get { return _Children; } }

        internal override double ScaleX { get { return _Children.Aggregate(1.0, (scale, child) => scale * child.ScaleX); } }

        internal override double ScaleY { get { return _Children.Aggregate(1.0, (scale, child) => scale * child.ScaleY); } }
    }
}
