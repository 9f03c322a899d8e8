using UnityEngine;

/// <summary>
/// The home showcase camera: follows each new diver at a fixed offset and looks at it. Between dives
/// the target is gone and the camera waits where it is.
/// </summary>
public class Cam_Home : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;

	void LateUpdate()
	{
		if (target == null)
			return;

		transform.position = target.position + offset;
		transform.LookAt(target);
	}
}
