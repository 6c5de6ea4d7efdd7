/*
 * Supplies the same colour on every GetColor call; Color.FromArgb throws ArgumentException when
 * any component lies outside 0 to 255.
 */
using System.Drawing;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
    internal class ConstantColorGenerator : IColorGenerator
    {
        private readonly Color _color;

        public ConstantColorGenerator(int a, int r, int g, int b)
        {
            _color = Color.FromArgb(a, r, g, b);
        }

        public Color GetColor()
        {
            return _color;
        }
    }
}
