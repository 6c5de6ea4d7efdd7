/*
 * Draws filled circles on the image made from each face frame, at 25 points picked from its
 * landmarks and sized from the face. ProcessFrame remembers whether the previous frame had
 * landmarks and calls OnDotsPresenceChange only when that changes. It then takes a colour from the
 * generator, applies it through SetColor and draws through DrawSelectedDots and DrawDot. These
 * virtual steps, and ProcessFrameNoDotsFrame for frames without landmarks, are where subclasses
 * change the drawing.
 */
using System;
using System.Drawing;
using System.Linq;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    /// <summary>
    /// Adds dots to each frame in the position of the face landmarks
    /// </summary>
    internal class DotsFrameProcessor : IFrameProcessor
    {

        protected Brush Brush;
        /// <summary>
        /// Fixed size from the constructor; frames with landmarks use the size from GetDotsSize
        /// instead.
        /// </summary>
        protected readonly int DotsSize;
        private readonly ServiceLogger _logger;
        protected IColorGenerator _colorGenerator;
        /// <summary>
        /// Presence in the previous frame; false at start, so the first frame with landmarks raises
        /// a change.
        /// </summary>
        private bool _areDotsPresent;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dotsColor">Web-color of dots, default white</param>
        /// <param name="dotsSize">Size of each dot</param>
        public DotsFrameProcessor(string dotsColor = "#FFFFFF", int dotsSize = 6)
        {
            Brush = new SolidBrush(ColorTranslator.FromHtml(dotsColor));
            DotsSize = dotsSize;
            _logger = new ServiceLogger();
            _areDotsPresent = false;
            // The constructor's colour lasts only until the first landmark frame, where SetColor
            // replaces the brush with the generator's colour.
            ResetColorGenerator();
        }

        private void ResetColorGenerator()
        {
            // A fresh instance replaces the old generator, dropping whatever state it built up
            // over earlier frames.
            _colorGenerator = new AlphaValueConverter(255, 255, 255, 0, 255, 30);
        }

        public void Dispose()
        {
            if (Brush != null)
            {
                Brush.Dispose();
                Brush = null;
            }
        }

        public Image ProcessFrame(FaceFrame faceFrame)
        {
            var image = faceFrame.ToImage();
            if (faceFrame.landmarks != null && faceFrame.landmarks.Any())
            {
                if (!_areDotsPresent)
                {
                    _areDotsPresent = true;
                    OnDotsPresenceChange(true);
                }

                using (var gr = Graphics.FromImage(image))
                {
                    // GetDotsFromLandmarks needs at least 35 landmarks, since it reads index 34.
                    Tuple<short, short>[] dots = GetDotsFromLandmarks(faceFrame.landmarks);
                    float dotsSize = GetDotsSize(dots);
                    var color = _colorGenerator.GetColor();
                    SetColor(color);
                    DrawSelectedDots(dots, gr, dotsSize);
                }
            }
            else
            {
                if (_areDotsPresent)
                {
                    _areDotsPresent = false;
                    OnDotsPresenceChange(false);
                }
                // Frames without landmarks still give subclasses a chance to draw on the plain
                // image.
                ProcessFrameNoDotsFrame(image);

            }
            return image;
        }

        protected virtual void ProcessFrameNoDotsFrame(Image image)
        {
        }

        protected virtual void DrawSelectedDots(Tuple<short, short>[] dots, Graphics graphics, float dotsSize)
        {
            foreach (var dot in dots)
            {
                DrawDot(graphics, dot, dotsSize);
            }
        }

        protected virtual void OnDotsPresenceChange(bool areDotsPresent)
        {
            if (areDotsPresent)
            {
                // Only the appearance of a face resets the colour generator; its disappearance
                // does nothing here.
                ResetColorGenerator();
            }
        }

        public bool IsDotsFrameProcessor()
        {
            return true;
        }

        /// <summary>
        /// The size is one fifteenth of the distance between the third and fourth selected dots
        /// (landmarks 6 and 7); a 45-pixel distance gives dots 3 pixels wide.
        /// </summary>
        private float GetDotsSize(Tuple<short, short>[] dots)
        {
            //Distance between dotted points - third and fourth
            var dotsSize = GetDistance(dots[2], dots[3]);

            return (float)Math.Abs(dotsSize / 15);
        }

        private double GetDistance(Tuple<short, short> point1, Tuple<short, short> point2)
        {
            return Math.Sqrt(Math.Pow(point2.Item1 - point1.Item1, 2) + Math.Pow(point2.Item2 - point1.Item2, 2));
        }


        protected virtual void SetColor(Color color)
        {
            if (Brush != null)
            {
                // The previous brush is disposed before replacement, so changing colour every
                // frame releases its GDI+ handle.
                Brush.Dispose();
            }
            Brush = new SolidBrush(color);
        }

        /// <summary>
        /// Draws small circle in the given place
        /// </summary>
        /// <param name="graphics">Graphics to be used for drawing</param>
        /// <param name="dot">The x-y position of dot to be drawn</param>
        /// <param name="dotsSize">Size of dot</param>
        protected virtual void DrawDot(Graphics graphics, Tuple<short, short> dot, float dotsSize)
        {
            // The circle's top-left corner sits at the landmark, so it extends right and down from
            // that point.
            graphics.FillEllipse(Brush, dot.Item1, dot.Item2, dotsSize, dotsSize);
        }

        /// <summary>
        /// Retrieves tuples of points that the additional dots are to be put in
        /// </summary>
        /// <param name="landmarks">The collection of points</param>
        /// <returns></returns>
        protected static Tuple<short, short>[] GetDotsFromLandmarks(Tuple<short, short>[] landmarks)
        {
            // Returns 25 points: 23 landmarks plus two derived ones. Each derived point keeps the
            // x of landmark 26 or 34 and mirrors the neighbouring landmark's y across it, e.g. y26
            // = 100 and y27 = 120 give y = 80; Convert.ToInt16 throws OverflowException if the
            // result leaves the short range.
            return new[]
            {
                landmarks[4], landmarks[5], landmarks[6], landmarks[7], landmarks[8], landmarks[9], landmarks[10],
                landmarks[12], landmarks[14],
                landmarks[15], landmarks[16], landmarks[17], landmarks[22], landmarks[20],

                landmarks[26],landmarks[27],landmarks[28],landmarks[29],landmarks[30],landmarks[31],
                landmarks[32],landmarks[33],landmarks[34],
                new Tuple<short, short>(landmarks[26].Item1,
                    Convert.ToInt16(landmarks[26].Item2 - (landmarks[27].Item2 - landmarks[26].Item2))),
                new Tuple<short, short>(landmarks[34].Item1,
                    Convert.ToInt16(landmarks[34].Item2 - (landmarks[33].Item2 - landmarks[34].Item2)))
            };
        }
    }
}
