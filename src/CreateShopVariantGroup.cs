/*
 * One theme's row of colour variants in the create-mode shop: UpdateVariantsWithTheme shows the
 * theme's title in its colour and sets each of the row's shop buttons, in order, to that theme's
 * variants Color0, Color1, and on.
 */
using UnityEngine;

public class CreateShopVariantGroup : MonoBehaviour
{
	public tk2dTextMesh titleText;
	public CreateShopButton[] variantButtons;

	public void UpdateVariantsWithTheme(Theme theme, string title, Color color)
	{
		titleText.text = title;
		titleText.color = color;
		for (int i = 0; i < variantButtons.Length; i++)
		{
			variantButtons[i].UpdateThemeVariant(theme, (Variant)((int)Variant.Color0 + i));
		}
	}
}
