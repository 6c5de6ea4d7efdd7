/*
 * Chooses the frame processor for a mode: none, plain dots, gradient dots, or gradient dots that
 * glide from random or grid starting points toward the face landmarks. The bool overload maps true
 * to DotsWithGradient, not DotsEnabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    internal class FrameProcessorFactory
    {
        private static readonly ServiceLogger Logger = new ServiceLogger();

        public enum Mode
        {
            Default,
            DotsEnabled,
            DotsWithGradient,
            RandomStartDots,
            GridStartDots
        }

        public static IFrameProcessor CreateFrameProcessor(bool dotsEnabled)
        {
            return !dotsEnabled
                ? CreateFrameProcessor(Mode.Default)
                : CreateFrameProcessor(Mode.DotsWithGradient);
        }

        public static IFrameProcessor CreateFrameProcessor(Mode mode)
        {
            switch (mode)
            {
                case Mode.DotsEnabled:
                    Logger.Debug("DOTS_ENABLED mode. Creating a DotsFrameProcessor.");
                    return new DotsFrameProcessor();
                case Mode.DotsWithGradient:
                    return new DotsWithGradientFrameProcessor();
                case Mode.RandomStartDots:
                    //random dots mode
                {
                    // Exactly 25 dots, matching the 25 points GetDotsFromLandmarks returns, since
                    // MovingDotsFrameProcessor pairs them by index.
                    var dots = new MovingDot[25];
                    var random = new Random();
                    for (int i = 0; i < dots.Length; i++)
                    {
                        // Random.Next's upper bound is exclusive, so start coordinates run from 0
                        // to 338.
                        var xRandom = (ushort)random.Next(0, 339);
                        var yRandom = (ushort)random.Next(0, 339);
                        dots[i] = new MovingDot(xRandom, yRandom, 25);
                    }
                    return new MovingDotsFrameProcessor(dots, 25);
                }
                case Mode.GridStartDots:
                    //grid of dots
                {
                    // A 5 by 5 grid of 68-pixel squares gives 25 dots at the square centres: 34,
                    // 102, 170, 238 and 306 on each axis.
                    const int gridSquareSize = 68;
                    const int quantityInRow = 5;
                    // Each dot takes 25 frames to reach its target, and the same count is reused
                    // after every appearance or loss of a face.
                    const ushort steps = 25;
                    var dots = new List<MovingDot>();
                    for (int i = 0; i < quantityInRow; i++)
                    {
                        for (int j = 0; j < quantityInRow; j++)
                        {
                            dots.Add(new MovingDot((ushort)(gridSquareSize * i + gridSquareSize / 2), (ushort)(gridSquareSize * j + gridSquareSize / 2), steps));
                        }
                    }
                    return new MovingDotsFrameProcessor(dots.ToArray(), steps);
                }
                // Mode.Default and any unlisted value fall back to the processor that draws
                // nothing.
                default:
                    Logger.Debug("DEFAULT mode. Creating a TrivialFrameProcessor.");
                    return new TrivialFrameProcessor();
            }
        }
    }
}
