// Stand-in for the CUIColorPicker widget: setting Color, as a user's pick does, calls the callback.
using System;
using UnityEngine;

public class CUIColorPicker : MonoBehaviour
{
	Color color = Color.white;
	Action<Color> onValueChange;

	public Color Color
	{
		get => color;
		set { color = value; onValueChange?.Invoke(value); }
	}

	public void SetOnValueChangeCallback(Action<Color> onValueChange) => this.onValueChange = onValueChange;
}
