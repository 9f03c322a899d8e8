// Stand-ins for UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events, and the smallest types of the
// Video, SocialPlatforms and Purchasing namespaces that the scripts import.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	/// <summary>
	/// Button has no onClick event in this stub, unlike Unity's Button.
	/// </summary>
	public class Button : Behaviour { }

	public class Toggle : Behaviour
	{
		public bool isOn = true;
	}

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1f;
		float _value;
		/// <summary>
		/// Only a set of value clamps here. Unlike Unity's Slider, a later change to minValue or
		/// maxValue does not re-clamp value, and no onValueChanged event fires.
		/// </summary>
		public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}

	public class UnityEvent<T0, T1, T2>
	{
		readonly List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();
		public void AddListener(UnityAction<T0, T1, T2> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0, T1, T2> call) => calls.Remove(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> c in calls.ToArray()) c(arg0, arg1, arg2); }
	}
}

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILeaderboard { }
}

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
}
