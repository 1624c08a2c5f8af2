/*
 * Drives a filled HUD bar sprite: integer values are scaled by MaxValue into a fill fraction, and
 * flashing ping-pongs the sprite's alpha until StopFlashing disables the tween and restores full
 * opacity.
 */
using UnityEngine;

public class HUDBar : MonoBehaviour
{
	protected UIFilledSprite sprite;

	public float MaxValue = 100f;

	private TweenAlpha _alphaTweener;

	private void Awake()
	{
		sprite = GetComponent<UIFilledSprite>();
	}

	public void setBarValue(int barValue)
	{
		// Dividing by the float MaxValue avoids integer truncation, so with MaxValue 100, a value
		// of 25 fills 0.25.
		setBarValue(barValue / MaxValue);
	}

	public void setBarValue(float barValue)
	{
		sprite.fillAmount = barValue;
	}

	public void StartFlashing()
	{
		if (sprite == null)
		{
			return;
		}
		sprite.alpha = 1f;
		_alphaTweener = TweenAlpha.Begin(sprite.gameObject, 0.075f, 0f);
		_alphaTweener.style = UITweener.Style.PingPong;
	}

	public void StopFlashing()
	{
		if (_alphaTweener != null && sprite != null)
		{
			_alphaTweener.enabled = false;
			sprite.alpha = 1f;
		}
	}
}
