/*
 * Draws each dot as a radial gradient from the generator's colour at the centre to transparent
 * white at the edge, centred on the landmark instead of anchored at a corner. SetColor only stores
 * the colour, because a new brush is built and disposed for every dot.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// Adds small circles with gradient filling to each frame in the position of the face landmarks
    /// </summary>
    internal class DotsWithGradientFrameProcessor : DotsFrameProcessor
    {
        private Color _color;
        private readonly int _elipseSize;

        public DotsWithGradientFrameProcessor(int elipseSize = 8)
            : base()
        {
            _elipseSize = elipseSize;
        }

        protected override void DrawDot(Graphics graphics, Tuple<short, short> dot, float dotsSize)
        {
            var halfSize = dotsSize / 2;
            using (var brush = CreateBrush(dot, halfSize))
            {
                graphics.FillEllipse(brush, dot.Item1 - halfSize, dot.Item2 - halfSize, dotsSize, dotsSize);
            }
        }

        private PathGradientBrush CreateBrush(Tuple<short, short> dot, float halfDotsSize)
        {
            var path = new GraphicsPath();
            // The gradient path uses the fixed _elipseSize, while the filled ellipse uses
            // dotsSize; both start at the same corner.
            path.AddEllipse(dot.Item1 - halfDotsSize, dot.Item2 - halfDotsSize, _elipseSize, _elipseSize);
            // The single surround colour is fully transparent white, so the dot fades out toward
            // its edge.
            var colors = new[] { Color.FromArgb(0, 255, 255, 255) };
            var brush = new PathGradientBrush(path) { CenterColor = _color, SurroundColors = colors };
            path.Dispose();
            return brush;
        }

        protected override void SetColor(Color color)
        {
            _color = color;
        }
    }
}
