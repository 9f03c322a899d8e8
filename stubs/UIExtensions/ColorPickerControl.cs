// Stand-in for the Unity UI Extensions colour picker; compiled into Assembly-CSharp beside the game's
// ColorChangedEvent, as the package's scripts are in Unity. Setting CurrentColor fires onValueChanged.
namespace UnityEngine.UI.Extensions.ColorPicker
{
	public class ColorPickerControl : MonoBehaviour
	{
		Color currentColor = Color.white;
		public ColorChangedEvent onValueChanged = new ColorChangedEvent();

		public Color CurrentColor
		{
			get => currentColor;
			set { currentColor = value; onValueChanged.Invoke(value); }
		}
	}
}
