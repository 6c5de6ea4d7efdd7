/*
 * Tracks one dot that eases toward a target over a countdown of frames and then snaps to it. Each
 * GetDrawingPosition call moves the current position a 1/steps share of the remaining distance and
 * lowers the countdown; the parameterless call targets the starting point.
 */
using System;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    internal class MovingDot
    {
        private readonly Tuple<short, short> _origin;
        private short _currentX;
        private short _currentY;
        private ushort _steps;
        /// <summary>
        /// Setting Steps restarts the countdown from the dot's current position, not from its
        /// origin.
        /// </summary>
        public ushort Steps
        {
            set { _steps = value; }
        }
        public MovingDot(ushort x, ushort y, ushort steps)
        {
            _origin = new Tuple<short, short>((short)x, (short)y);
            _currentX = (short)x;
            _currentY = (short)y;
            _steps = steps;
        }
        public Tuple<short, short> GetDrawingPosition(Tuple<short, short> destination)
        {
            Tuple<short, short> returnedValue;
            // Once the steps run out, the dot snaps to the destination and its tracked position
            // follows it.
            if (_steps == 0)
            {
                _currentX = destination.Item1;
                _currentY = destination.Item2;
                returnedValue = destination;
            }
            else
            {
                // Integer division truncates toward zero: from 0 toward 100 with 25 steps the
                // first move is 4, and with one step left the dot lands exactly on the target.
                _currentX = (short)(_currentX + (destination.Item1 - _currentX) / _steps);
                _currentY = (short)(_currentY + (destination.Item2 - _currentY) / _steps);
                returnedValue = new Tuple<short, short>(_currentX, _currentY);
                _steps--;
            }
            return returnedValue;
        }
        public Tuple<short, short> GetDrawingPosition()
        {
            return GetDrawingPosition(_origin);
        }
    }
}
