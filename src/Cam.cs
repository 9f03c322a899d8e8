using UnityEngine;

/// <summary>
/// The game camera: keeps the diver at the offset deltaX, deltaY, deltaZ and looks at it while lookAt
/// is set. Under water it shows the underwater overlay; when the diver breaks apart there it stops.
/// </summary>
public class Cam : MonoBehaviour
{
	public Transform target;
	public GameObject underwater;
	public float deltaX;
	public float deltaY;
	public float deltaZ;
	[HideInInspector] public bool lookAt = true;

	private bool follow = true;

	/// <summary>
	/// LateUpdate runs after the diver has moved this frame, as in Follow.
	/// </summary>
	void LateUpdate()
	{
		if (!follow || target == null)
			return;

		transform.position = target.position + new Vector3(deltaX, deltaY, deltaZ);
		if (lookAt)
		{
			transform.LookAt(target);
		}
	}

	public void Underwater()
	{
		underwater.SetActive(true);
	}

	public void OnDestroyInWater()
	{
		follow = false;
	}
}
