/*
 * Health bar that follows a transform: Show stores the maximum and fills the bar.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;
    using Ixberex;

    public class HPSliderHandler : WorldUIBindTransform
    {
		[SerializeField] private Slider m_Slider;

		double m_Max;

		public void Show(double max)
		{
            m_Slider.value = 1f;
            m_Max = max;
		}

		public void Refesh(double now)
		{
			// Fill is now divided by the maximum, e.g. 30 of 120 gives 0.25.
			m_Slider.value = (float)(now/m_Max);
		}

    }
}
