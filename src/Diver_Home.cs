/*
 * Drives the diver in the home scene through its phases of a jump, counting them in stage. Start
 * is a coroutine that opens and closes getInput windows on a timer. Update turns held or released
 * input into sit, jump, group and ungroup animator states, and it also drives a step-by-step
 * tutorial that pauses time. FixedUpdate applies spin torque in the air and buoyancy and drag
 * under water. Water entry, the crash ragdoll and depth tracking run from the trigger and
 * collision callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Diver_Home : MonoBehaviour
{
	public GM_Home GM;

	public Rigidbody rb;
	public Collider col;
	public GameObject diverBody;
	public Animator animator;
	public Transform girlPivot;
	public float jumpOffPower = 110f;
	public float rotPower = -100f;
	public float rotGroupFactor = 3f;
	private float floatUpPower = 27000f;

	//HIDDEN
	[HideInInspector] public float flipCount = -0.5f;
	/// <summary>
	/// Phase counter: 0 before the sit, 1 while sitting and tipping forward, 2 or more once
	/// airborne.
	/// </summary>
	private int stage;
	private bool sit;
	private float sitRotPower;
	private bool group;
	[HideInInspector] public bool isUnderwater;
	private bool floatUp;
	private float diveAngle;
	private bool isHalfFlip;
	[HideInInspector] private float angularDrag;

	[HideInInspector] public int ducksHit;
	[HideInInspector] public int entryScore;
	[HideInInspector] public int depth;

	public Cam cam_cs;
	private float posYPrev;
	public ParticleSystem psBubbles;
	public GameObject demolition;
	public AnimationCurve curve1;
	public AnimationCurve curve2;
	public Rigidbody[] rbs;

	public Transform top;
	public Transform bottom;

	public TrailRenderer[] trails;
	[HideInInspector] public bool dontUpdate = true;
	[HideInInspector] public Duck duck_cs;
	[HideInInspector] public int touchdown;
	[HideInInspector] public Transform pool;
	private bool alreadyCollidedWater;
	[HideInInspector] public bool showTutorial;
	private bool askedToStartFlipping;
	[HideInInspector] public int ducksHitPerfect;
	private bool getInput;

    // Use this for initialization
    IEnumerator Start()
	{
		// Start waits 1.5 s and then opens an input window. It closes the window once girlPivot
		// tips past 10 degrees (hand stand) or 15 degrees, keeps input closed for 0.5 s, then
		// opens a second window of 1.1 s (hand stand or front flip) or 0.6 s before closing input
		// for good.
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GM_Home>();
		pool = GM.pool_cs.transform;

		angularDrag = rb.angularDrag;
		yield return new WaitForSeconds(1.5f);
		getInput = true;
		float angle = 15f;
		if(GM.handStand)
        {
			angle = 10f;
        }
		else if(GM.frontFlip)
			angle = 15f;
		while(girlPivot.eulerAngles.x < angle)
			yield return null;
		getInput = false;
		yield return new WaitForSeconds(0.5f);
		getInput = true;
		float waitTime = 0.6f;
		if(GM.handStand)
			waitTime = 1.1f;
		else if(GM.frontFlip)
			waitTime = 1.1f;
		yield return new WaitForSeconds(waitTime);
		getInput = false;
    }

    // Update is called once per frame
    void Update()
	{
		if(getInput && !GM.ta_isShowingTestAppUI)
        {
			// Holding input in the first window moves stage 0 to 1, which starts the pivot
			// rotation at the end of Update.
			if(stage == 0)
            {
				if(GM.handStand)
                {
					animator.SetBool("sitHands", true);
				}
				else
					animator.SetBool("sit", true);
				stage++;
			}
			else if(stage > 1)
            {
				DisableOtherAnimations();
				animator.SetBool("group", true);
				group = true;
			}


		}
		else if(!getInput && !GM.ta_isShowingTestAppUI)
        {
			if(stage == 1)
            {
				// At stage 1 with no input, the diver jumps at once. In tutorial mode, time
				// freezes with a prompt while the pivot is still below 20 degrees.
				if(showTutorial && girlPivot.eulerAngles.x < 20f)
                {
					Time.timeScale = 0f;
					GM.tutText.text = "Continue to hold";
					return;
                }
				else if(showTutorial && girlPivot.eulerAngles.x >= 20f)
                {
					Time.timeScale = 1f;
					GM.tutText.text = "";
				}


				stage++;
				DisableOtherAnimations();
				if(GM.frontFlip)
					animator.SetBool("jumpFront", true);
				else if(GM.handStand)
					animator.SetBool("ungroup", true);
				else
					animator.SetBool("jump", true);
				StartCoroutine(JumpOff());
			}
			else if(stage > 1)
            {
				// Once in the air, a closed input window ungroups the diver. In tutorial mode,
				// time runs while z is below 1.5, freezes with a prompt until flipCount reaches 1,
				// and then the tutorial is hidden.
				if(showTutorial && transform.position.z < 1.5f)
                {
					Time.timeScale = 1f;
					GM.tutText.text = "";
					return;
				}
				else if(showTutorial && flipCount < 1)
                {
					Time.timeScale = 0f;
					GM.tutText.text = "Continue to hold";
					return;
				}
				else if(showTutorial && flipCount == 1)
                {
					Time.timeScale = 1f;
					GM.tutorial.gameObject.SetActive(false);
					showTutorial = false;
                }
				
				DisableOtherAnimations();
				animator.SetBool("ungroup", true);
				group = false;
			}
        }

		// While sitting, the pivot turns each frame by sitRotPower, which grows by 1 per second,
		// so the tilt speeds up. A frozen timeScale stops it.
		if(stage == 1 && Time.timeScale > 0f)
		{
			girlPivot.Rotate(girlPivot.right * sitRotPower);
			sitRotPower += 1f * Time.deltaTime;
		}
	}

    private void FixedUpdate()
    {
		// Because && binds before ||, floatUp alone is enough to apply the normal spin. A grouped
		// diver spins rotGroupFactor times harder.
		if(!rb.isKinematic && !group && !isUnderwater || floatUp)
		{
			rb.AddTorque(transform.right * rotPower * Time.deltaTime);
		}
		else if(!rb.isKinematic && group && !isUnderwater)
		{
			rb.AddTorque(transform.right * rotPower * rotGroupFactor * Time.deltaTime);
		}

		if(isUnderwater)
        {
			// Below 0.5 under the pool surface, buoyancy pushes up. Once the diver stops sinking,
			// floatUp latches and drag falls by deltaTime each step until it reaches 0.75.
			if(transform.position.y < pool.position.y - 0.5f)
			{
				rb.AddForce(Vector3.up * floatUpPower * Time.deltaTime);
			}
			
			if(rb.velocity.y >= 0f || floatUp)
			{
				if(rb.drag > 0.75f)
				{
					floatUp = true;
					rb.drag -= Time.deltaTime;
				}
			}
		}
	}
	
	IEnumerator JumpOff()
	{
		// The diver is detached and made non-kinematic before the frame wait, so the impulses land
		// on a free body. A hand stand gets three quarters of the lift, a backward push of 50 and
		// a -60 spin impulse. A front flip gets a -20 spin impulse.
		transform.parent = null;
		rb.isKinematic = false;
		yield return null;

		if(GM.handStand)
			rb.AddForce(transform.up * jumpOffPower * 0.75f - transform.forward * 50, ForceMode.Impulse);
		else
			rb.AddForce(transform.up * jumpOffPower, ForceMode.Impulse);

		if(GM.frontFlip)
			rb.AddTorque(transform.right * -20, ForceMode.Impulse);
		if(GM.handStand)
        {
			rb.AddTorque(transform.right * -60, ForceMode.Impulse);
        }

		if(GM.handStand)
			diverBody.transform.DOLocalMoveY(0.928f, 2.5f);

        yield return new WaitForSeconds(1.5f);
	}

	private void OnTriggerEnter(Collider _col)
	{
		if(_col.tag == "water")
		{
			// alreadyCollidedWater stops a second splash even if isUnderwater is cleared
			// elsewhere.
			if(isUnderwater || alreadyCollidedWater)
				return;
			
			isUnderwater = true;
			alreadyCollidedWater = true;
			foreach(TrailRenderer tr in trails)	tr.enabled = false;
			DisableOtherAnimations();
			animator.SetBool("ungroup", true);
			// With diveAngle at its default of 0, it becomes 2 and then -22.5. With the pool at y
			// = -2.3 the drag is 0.75*(1+1) - 0.5 = 1.0.
			if(diveAngle < 4f)
				diveAngle = 2f;
			if(diveAngle < 20f)
				diveAngle = -45f / diveAngle;
			rb.drag = 0.75f * (1 + 2.3f / -pool.position.y) + diveAngle / 45f;
			StartCoroutine(ChangeAngularDrag());

			StartCoroutine(TrackDepth());
			if(GM.soundIsOn)
			{
				// An entryScore above 5 picks the small splash sound.
				if(entryScore > 5)
					GM.splashSmall.Play();
				else
					GM.splashBig.Play();
			}
			GM.Splash();
		}
		else if(_col.tag == "jumpOff" && stage == 1)
		{
			stage++;
			DisableOtherAnimations();
			if(GM.frontFlip)
				animator.SetBool("jumpFront", true);
			else if(GM.handStand)
				animator.SetBool("ungroup", true);
			else
				animator.SetBool("jump", true);
			StartCoroutine(JumpOff());
		}
	}

	private void OnCollisionEnter(Collision _col)
	{
		if(_col.gameObject.tag == "ground" || _col.gameObject.tag == "ring")
		{
			if(!GM.gameover)
			{
				// Hitting ground or a ring is a crash. The exception is while underwater more than
				// 1 unit below the pool surface.
				if(isUnderwater && pool.position.y - transform.position.y > 1f)
					return;

				rb.isKinematic = true;
				col.enabled = false;
				diverBody.SetActive(false);

				demolition.transform.parent = null;
				demolition.SetActive(true);
				// Each ragdoll piece gets a random impulse whose y lies between -1 and -0.1, so
				// the pieces scatter downward.
				foreach(Rigidbody rb in rbs)
				rb.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, -0.1f), Random.Range(-1f, 1f)), ForceMode.Impulse);

				if(GM.soundIsOn)
					GM.death.Play();
			}
		}
		else if(_col.gameObject.tag == "duck" && !GM.gameover)
		{
			_col.gameObject.tag = "Untagged";
		}
		else if(_col.gameObject.tag == "bottom" && touchdown != 1)
		{
			Touchdown();
		}
	}
	
	private void Touchdown()
	{
		// touchdown works as a one-shot flag, so the sound plays once whether the bottom collider
		// or TrackDepth reports it first.
		if(touchdown == 1)
			return;

		touchdown = 1;
		if(GM.soundIsOn)
			GM.touchdown.Play();
	}

	private void OnTriggerExit(Collider _col)
    {
    }

    IEnumerator TrackDepth()
    {
		// Tracks whichever of top and bottom is lower. The loop runs while that point keeps
		// descending, and posYPrev starts at 0. depth keeps the floored offset below the pool
		// surface, so -3.4 gives -4. An offset of -24.8 or less counts as touchdown, and it is
		// checked both before and after each 0.1 s wait.
		Transform t = (top.position.y <= bottom.position.y) ? top : bottom;

		while(posYPrev > t.position.y)
		{
			t = (top.position.y <= bottom.position.y) ? top : bottom;

			if(Mathf.FloorToInt(t.position.y - pool.position.y) < depth)
				depth = Mathf.FloorToInt(t.position.y - pool.position.y);

			posYPrev = t.position.y;
			if(t.position.y - pool.position.y <= -24.8f)
				Touchdown();
			
			yield return new WaitForSeconds(0.1f);

			t = (top.position.y <= bottom.position.y) ? top : bottom;
			if(t.position.y - pool.position.y <= -24.8f)
				Touchdown();
		}
	}

    public void GroupUnderwater()
	{
		DisableOtherAnimations();
		animator.SetBool("group", true);
		group = true;
		// Resets drag to 0.75, the same floor at which the float-up drag decay in FixedUpdate
		// stops.
		rb.drag = 0.75f;
		rb.AddTorque(transform.right * rotPower * Time.deltaTime);
		ParticleSystem.EmissionModule em = psBubbles.emission;
		em.rateOverDistance = 3f;
		ParticleSystem.ShapeModule sm = psBubbles.shape;
		sm.scale = new Vector3(1f, 0.27f, 0.87f);
	}

	IEnumerator ChangeAngularDrag()
	{
		rb.angularVelocity = Vector3.zero;
		yield return new WaitForFixedUpdate();
	}

	public void DisableOtherAnimations(string _param = "")
	{
		// Clears every animator parameter through SetBool, so each new state is set alone. The
		// argument is not read.
		foreach (AnimatorControllerParameter parameter in animator.parameters)
		{
			animator.SetBool(parameter.name, false);
		} 
	}
}
