/*
 * Keeps this object at the offset from target that it had at Start, one axis at a time. An axis
 * whose flag is set keeps its current value. LateUpdate runs after the target's own Update.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
	public Transform target;
	public bool dontChangeX;
	public bool dontChangeY;
	public bool dontChangeZ;

	private float deltaX;
	private float deltaY;
	private float deltaZ;
	
	void Start()
	{
		deltaX = transform.position.x - target.position.x;
		deltaY = transform.position.y - target.position.y;
		deltaZ = transform.position.z - target.position.z;
	}
	
	void LateUpdate()
	{
		float x = (dontChangeX) ? transform.position.x : target.position.x + deltaX;
		float y = (dontChangeY) ? transform.position.y : target.position.y + deltaY;
		float z = (dontChangeZ) ? transform.position.z : target.position.z + deltaZ;

		transform.position = new Vector3(x, y, z);
	}
}
