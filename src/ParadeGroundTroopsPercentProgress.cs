/*
 * Animates a progress bar from its current value toward a troop ratio, following an animation
 * curve over _ANIM_DURING_TIME seconds, and sets the percent label at once. Setup starts the
 * animation and Update advances it each frame.
 */
using UnityEngine;

public class ParadeGroundTroopsPercentProgress : MonoBehaviour
{
	public UIProgressBar progress;
	public UILabel percentText;

	private float _startPercent;
	private float _targetPercent;
	private float _deltaPercent;
	private float _startTime;
	public float _ANIM_DURING_TIME = 1f;

	private bool _startAnim;

	public AnimationCurve curve;


	public void Setup(float maxPercent, float troopPercent, bool isTrap=false)
	{
		_startPercent = progress.value;
		// A maxPercent of 0 targets 0 instead of dividing by it.
		_targetPercent = maxPercent != 0 ? troopPercent / maxPercent: 0;
		_deltaPercent = _targetPercent - _startPercent;
		_startTime = Time.time;
		_startAnim = true;
		
		if (!isTrap)
		{
			// Shows a whole percent, so 0.256 shows "25%". The small offset stops values like
			// 0.29·100 from truncating to 28.
			percentText.text = string.Format("{0}%", (int)(troopPercent * 100f+0.0001f));
		}
		else
		{
			// Shows one decimal: 0.2567 becomes 256/10, shown as "25.6%".
			percentText.text = string.Format("{0}%", (int)(troopPercent * 1000f+0.0001f)/10f);
		}
	}		
	
	public void Update()
	{
		if (_startAnim)
		{
			// Past the duration the bar snaps to the exact target and the animation stops.
			if (Time.time - _startTime > _ANIM_DURING_TIME)
			{
				progress.value = _targetPercent;	
				_startAnim = false;
			}
			else
			{
				progress.value =
					_startPercent + _deltaPercent * curve.Evaluate((Time.time - _startTime) / _ANIM_DURING_TIME);
			}
		}
	}

}
