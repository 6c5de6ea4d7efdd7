/*
 * Glides gradient dots between fixed starting points and the face landmarks. While a face is
 * present, dot i moves toward landmark point i; without one, each moves back toward its origin at
 * the fixed DotsSize. Every change of presence restarts the countdown of all dots.
 */
using System.Drawing;
using System.Linq;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// This class gets points from landmarks and moves the dots to these points. Additinionaly it allows you to reuse DotsFrameProcessor logic and draw them
    /// </summary>   
    internal class MovingDotsFrameProcessor : DotsWithGradientFrameProcessor
    {
        private readonly MovingDot[] _movingDots;
        private readonly ushort _stepBackStepsNumber;
        public MovingDotsFrameProcessor(MovingDot[] movingDots, ushort stepBackStepsNumber)
            : base()
        {
            _movingDots = movingDots;
            _stepBackStepsNumber = stepBackStepsNumber;
        }

        protected override void DrawSelectedDots(System.Tuple<short, short>[] dots, Graphics graphics, float dotsSize)
        {
            // dots must hold at least as many points as _movingDots; the factory supplies 25 dots
            // for the 25 points returned.
            for (int i = 0; i < _movingDots.Count(); i++)
            {
                var position = _movingDots[i].GetDrawingPosition(dots[i]);
                DrawDot(graphics, position, dotsSize);
            }
        }

        protected override void ProcessFrameNoDotsFrame(Image image)
        {
            // The colour is taken from the generator on frames without a face too.
            SetColor(_colorGenerator.GetColor());
            using (var gr = Graphics.FromImage(image))
            {
                foreach (var movingDot in _movingDots)
                {
                    var position = movingDot.GetDrawingPosition();
                    DrawDot(gr, position, DotsSize);
                }
            }
        }

        /// <summary>
        /// This replaces the base reaction, so the colour generator is not reset here.
        /// </summary>
        protected override void OnDotsPresenceChange(bool areDotsPresent)
        {
            foreach (var movingDot in _movingDots)
            {
                movingDot.Steps = _stepBackStepsNumber;
            }
        }
    }
}
