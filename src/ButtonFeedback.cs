/*
 * Gives a HUD button a pressed look. While isPressed is set (MobileControls sets it for the arrow
 * under the finger) or the button's tk2dUIItem is held down, the sprite shrinks to pressedScale of
 * its normal size and darkens to pressedColor; otherwise it shows normally. isActive false
 * (an item button with nothing to use) keeps the normal look whatever the input. Disabling the
 * component leaves the sprite as it last was, so other scripts can take it over.
 */
using UnityEngine;

public class ButtonFeedback : MonoBehaviour
{
	public float pressedScale = 0.9f;
	public Color pressedColor = new Color(0.75f, 0.75f, 0.75f, 1f);

	[HideInInspector]
	public bool isPressed;
	[HideInInspector]
	public bool isActive = true;

	tk2dSprite sprite;
	Vector3 normalScale;
	bool held;

	void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
		normalScale = sprite.scale;
		tk2dUIItem item = GetComponent<tk2dUIItem>();
		if (item != null)
		{
			item.OnDown += delegate { held = true; };
			item.OnRelease += delegate { held = false; };
		}
	}

	void Update()
	{
		bool pressed = isActive && (isPressed || held);
		sprite.scale = pressed ? normalScale * pressedScale : normalScale;
		// Only the tint changes; the alpha stays whatever other scripts set.
		Color tint = pressed ? pressedColor : Color.white;
		sprite.color = new Color(tint.r, tint.g, tint.b, sprite.color.a);
	}
}
