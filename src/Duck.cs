/*
 * Places a duck at a random depth along the pool and keeps it floating at targetPos height. It can
 * report how deep it sinks and can attach itself to the diver's chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Duck : MonoBehaviour
{
	public Rigidbody rb;
	public float zMin;
	public float zMax;
	public float upDownForce = 500;
	private int skipFrames;
	public Transform targetPos;
	[HideInInspector] public float depth;
	[HideInInspector] public bool dontUpdate;

	private GM GM;
	private Transform pool;
	private float posYPrev;
	
	private void Start()
	{
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>();
		pool = GameObject.FindGameObjectWithTag("pool").transform;
		// The z position comes from zMin..zMax if the pool lists no duck positions. Otherwise it
		// is a listed value plus or minus 0.5.
		if(GM.pool_cs.duckPosZ.Length == 0)
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, Random.Range(zMin, zMax));
		else
		{
			float posZ = GM.pool_cs.duckPosZ[Random.Range(0, GM.pool_cs.duckPosZ.Length)];
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, Random.Range(posZ - 0.5f, posZ + 0.5f));
		}

		rb.AddTorque(Vector3.up * Random.Range(-4f, 4f));
    }
	
	private void FixedUpdate()
    {
		if(dontUpdate)
			return;

		float targetDist = 1f;
		// Within 0.1 of the target height, the force is applied only on every 15th step (counts 0,
		// 15, 30...) at 0.15 strength. This damps bobbing. Outside that band it pushes toward the
		// target at full strength.
		if(Mathf.Abs(transform.position.y - targetPos.position.y) < 0.1f)
        {
			if(skipFrames++ % 15 != 0)
				return;

			targetDist = 0.15f;
		}

		if(transform.position.y > targetPos.position.y - 0.05f)
		{
			rb.AddForce(Vector3.up * -upDownForce * targetDist * Time.deltaTime);

		}
		else
		{
			rb.AddForce(Vector3.up * upDownForce * targetDist * Time.deltaTime);
		}
	}

	public IEnumerator TrackDepth()
	{
		// Runs while the duck keeps sinking, with posYPrev starting at 0. Each new low sends the
		// positive depth to ShowStats, so an offset of -3.4 shows 4.
		while(posYPrev > transform.position.y)
		{
			if(Mathf.FloorToInt(transform.position.y - pool.position.y) < depth)
			{
				depth = Mathf.FloorToInt(transform.position.y - pool.position.y);
				GM.ShowStats(5, -depth);
			}

			posYPrev = transform.position.y;
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	public IEnumerator HugDiver()
    {
		//position of duck against the chest
		dontUpdate = true;
		// Physics is switched off before parenting, so the tweens place the duck against the diver
		// without the body fighting them.
		rb.isKinematic = true;
		GetComponent<Collider>().enabled = false;
        yield return null;
		transform.parent = GM.diver_cs.transform;
		transform.DOLocalMove(new Vector3(0f, 0.096f, -0.069f), 0.5f);
		transform.DOLocalRotate(Vector3.zero, 0.5f);
	}
}
