/*
 * Produces a fade-in colour: each GetColor call raises alpha one step toward the maximum. Once
 * alpha reaches the maximum, swapping the delegate makes every later call return that final
 * colour.
 */
using System;
using System.Drawing;

namespace ZenleRen.YAP.Service.Common.FramePrcessors
{
	internal class AlphaValueConverter : IColorGenerator
	{
		private readonly int _r;
		private readonly int _g;
		private readonly int _b;
		private readonly int _alphaMin;
		private readonly int _alphaMax;
		private readonly int _steps;
		private int _currentStep;
		private readonly int _range;
		private Func<Color> _resolveColor;
		private Color _color;

		public AlphaValueConverter(int r, int g, int b, int alphaMin, int alphaMax, int steps)
		{
			_r = AjustColorRange(r);
			_g = AjustColorRange(g);
			_b = AjustColorRange(b);
			_alphaMin = AjustColorRange(alphaMin);
			_alphaMax = AjustColorRange(alphaMax);
			_range = alphaMax - alphaMin;
			// Step counts below 2 become 1, which keeps the division in StepUpColor from dividing
			// by zero.
			_steps = steps > 1 ? steps : 1;
			_currentStep = 0;
			_resolveColor = StepUpColor;
		}

		private int AjustColorRange(int i)
		{
			if (i < 0)
			{
				i = 0;
			}
			else if (i > 255)
			{
				i = 255;
			}
			return i;
		}

		public Color GetColor()
		{
			return _resolveColor();
		}

		private Color StepUpColor()
		{
			// Integer division rounds the step size down. With a range of 255 and 10 steps, alpha
			// goes 0, 25 and so on up to 250. The twelfth call computes 275, which is clamped to
			// 255, and the colour then stays fixed.
			int alpha = _range / _steps * _currentStep;
			_currentStep++;
			if (alpha >= _alphaMax)
			{
				alpha = _alphaMax;
				_resolveColor = GetFinalColor;
			}
			_color = Color.FromArgb(alpha, _r, _g, _b);
			return _color;
		}

		private Color GetFinalColor()
		{
			return _color;
		}
	}
}
