using System;
using System.Drawing;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// Adds circle outlines drawn with a pen to each frame in the position of the face landmarks
    /// </summary>
    internal class DotsWithPenFrameProcessor : DotsFrameProcessor
    {
        private int _penSize;
        private Pen pen;

        /// <summary>
        /// The pen is built from the base brush that exists at construction. Later SetColor calls
        /// replace Brush but not this pen.
        /// </summary>
        public DotsWithPenFrameProcessor(int penSize = 3)
            : base()
        {
            _penSize = penSize;
            pen = new Pen(Brush, penSize);
        }

        protected override void DrawDot(Graphics graphics, Tuple<short, short> dot, float dotsSize)
        {
            graphics.DrawEllipse(pen, dot.Item1, dot.Item2, dotsSize, dotsSize);
        }
    }
}
