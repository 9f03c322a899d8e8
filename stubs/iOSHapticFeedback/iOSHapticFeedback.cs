// Stand-in for the iOS haptic feedback plug-in: no device here, so IsSupported() is false; Trigger prints.
using UnityEngine;

public class iOSHapticFeedback
{
	public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, None }

	public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();
	public bool IsSupported() => false;
	public void Trigger(iOSFeedbackType feedback) => Host.Print("iOSHapticFeedback.Trigger " + feedback);
}
