/*
 * Runs one dive: the diver sits on a board, jumps off, spins in the air, enters the water and
 * sinks, and reports scores to GM. Update reads taps through a stage counter (0 sits, 1 jumps off,
 * above 1 groups or ungroups), counts half flips from the body's pitch and steps the tutorial by
 * pausing Time.timeScale. FixedUpdate applies spin torque and underwater buoyancy. OnTriggerEnter
 * on water derives drag and an entry score from the last dive angle, then starts TrackDepth, which
 * reports depth until sinking stops and ends the game, while collisions handle crashes, ducks and
 * the pool bottom.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using DG.Tweening;

public class Diver : MonoBehaviour
{

	public GM GM;
	public Rigidbody rb;
	public Collider col;
	public GameObject diverBody;
	public Animator animator;
	public Transform girlPivot;
	public Cam cam_cs;
	public ParticleSystem psBubbles;
	public GameObject demolition;
	public AnimationCurve curve1;
	public AnimationCurve curve2;
	public Rigidbody[] rbs;
	public Transform top;
	public Transform bottom;
	public TrailRenderer[] trails;
	public ParticleSystem[] trailsPS;
	public Material[] trailsPSMats;
	public Renderer body_rd;
	public Transform arrows;

	[HideInInspector] public Transform pool;
	/// <summary>
	/// Starts at -0.5 so the first upright reading at rest only brings it to 0 and isn't reported;
	/// for flipIndex 4 or 5 Start sets -1, which needs one more half flip before counting begins.
	/// </summary>
	[HideInInspector] public float flipCount = -0.5f;
	[HideInInspector] public bool dontUpdate = true;

	public float jumpOffPower = 150f;
	public float rotPower = -100f;
	public float rotGroupFactor = 3f;
	private float arrowFactor = 7f;
	private float floatUpPower = 27000f;
	/// <summary>
	/// 0 before sitting, 1 while sitting and tilting on the board, 2 after jumping off; group and
	/// ungroup input only acts above 1.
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
	private float posYPrev;
	[HideInInspector] public Duck duck_cs;
	[HideInInspector] public int touchdown;
	private bool alreadyCollidedWater;
	[HideInInspector] public bool showTutorial;
	private bool askedToStartFlipping;
	[HideInInspector] public int ducksHitPerfect;
	/// <summary>
	/// Sign of the air spin torque, set to -1 for flipIndex 4 and 5.
	/// </summary>
	private int clockWise = 1;
	private float screenHeight;
	[HideInInspector] public bool canTapToDiveDeeper;

	IEnumerator Start()
	{
		pool = GameObject.FindGameObjectWithTag("pool").transform;
		duck_cs = GameObject.FindGameObjectWithTag("duck").GetComponent<Duck>();
		angularDrag = rb.angularDrag;

		if (GM.flipIndex == 4 || GM.flipIndex == 5)
		{
			clockWise = -1;
			flipCount = -1;
		}

		screenHeight = Screen.height;

		// The landing marker is used only in the bullsEye test outside the tutorial, below level
		// 15 or with AB_removeTarget; its y is offset by the pool height.
		if (GM.abtests_cs.AB_bullsEye && !GM.showTutorial)
		{
			if (GM.level < 15 || GM.abtests_cs.AB_removeTarget)
			{
				if (GM.targetIndex != 2)
				{
					arrows.gameObject.SetActive(true);
				}
				arrows.position = arrows.position + new Vector3(0, pool.position.y, 0);
			}
		}

		foreach (TrailRenderer tr in trails)
		{
			tr.startColor = GM.trailColor.color;
		}
		foreach (ParticleSystem trs in trailsPS)
		{
			var trs_main = trs.main;
			trs_main.startColor = GM.trailColor.color;
		}

		yield return new WaitForSeconds(2.5f);

	}

	void Update()
	{
		// extra move underwater
		if (GM.abtests_cs.AB_extraMoveUnderwater && isUnderwater && canTapToDiveDeeper && Input.GetMouseButtonDown(0))
		{
			// Underwater taps push along the body's up axis, reversed for flipIndex 3.
			int dir = GM.flipIndex == 3 ? -1 : 1;
			rb.AddForce(transform.up * dir * jumpOffPower * Time.deltaTime * 5f, ForceMode.Impulse);
		}

		// Air input stops when paused outside the tutorial, blocked, underwater, after game over,
		// or once within 0.5 units above the pool.
		if ((Time.timeScale == 0 && !GM.showTutorial) || dontUpdate || isUnderwater || GM.gameover || transform.position.y - pool.position.y < 0.5f)
			return;

		// Mouse y counts from the bottom, so taps in the top tenth are ignored; with a 1920 pixel
		// screen, anything above 1728.
		bool touchOkRange = Input.mousePosition.y < screenHeight * 0.9f;

		if (Input.GetMouseButtonDown(0) && touchOkRange && !GM.ta_isShowingTestAppUI)
		{
			if (stage == 0) // SIT
			{
				if (GM.handStand)
				{
					animator.SetBool("sitHands", true);
				}
				else
				{
					animator.SetBool("sit", true);
				}
				stage++;

				GameObject ring = GameObject.FindGameObjectWithTag("ring");
				if (GM.abtests_cs.AB_stopRedRings && ring != null)
				{
					ring.transform.DOKill();
				}
			}
			else if (stage > 1) // GROUP
			{
				if (showTutorial && transform.position.z < 1.5f)
				{
					Time.timeScale = 0;
					GM.tutText.text = GM.loc_cs.texts[35];
					return;
				}

				DisableOtherAnimations();
				animator.SetBool("group", true);
				group = true;

				if (showTutorial && flipCount == 1)
				{
					Time.timeScale = 0;
					GM.tutText.text = GM.loc_cs.texts[11];
				}
			}
		}
		else if (Input.GetMouseButton(0) && showTutorial && touchOkRange && !GM.ta_isShowingTestAppUI)
		{
			if (stage == 1)
			{
				Time.timeScale = 1;
				if (girlPivot.eulerAngles.x >= 20)
				{
					Time.timeScale = 0;
					GM.tutHand.gameObject.SetActive(false);
					GM.tutText.text = GM.loc_cs.texts[8];
				}
			}
			else if (stage > 1 && transform.position.z >= 1.5f)
			{
				Time.timeScale = 1;
				if (flipCount == 1)
				{
					Time.timeScale = 0;
					GM.tutHand.gameObject.SetActive(false);
					GM.tutText.text = GM.loc_cs.texts[11];
				}
			}
		}
		else if (Input.GetMouseButtonUp(0) && touchOkRange && !GM.ta_isShowingTestAppUI)
		{
			// Releasing while sitting jumps off; in the tutorial a release before 20 degrees of
			// tilt is refused and re-prompted.
			if (stage == 1) // JUMP OFF 
			{
				if (showTutorial && girlPivot.eulerAngles.x < 20)
				{
					Time.timeScale = 0;
					GM.tutText.text = GM.loc_cs.texts[10];
					return;
				}
				else if (showTutorial && girlPivot.eulerAngles.x >= 20)
				{
					Time.timeScale = 1;
					GM.tutText.text = "";
				}

				stage++;
				DisableOtherAnimations();

				if (GM.frontFlip)
				{
					animator.SetBool("jumpFront", true);
				}
				else if (GM.handStand)
				{
					animator.SetBool("ungroup", true);
				}
				else
				{
					animator.SetBool("jump", true);
				}
				StartCoroutine(JumpOff());
			}
			else if (stage > 1) // UNGROUP
			{
				if (showTutorial && transform.position.z < 1.5f)
				{
					Time.timeScale = 1;
					GM.tutText.text = "";
					return;
				}
				else if (showTutorial && flipCount < 1)
				{
					Time.timeScale = 0;
					GM.tutText.text = GM.loc_cs.texts[10];
					return;
				}
				else if (showTutorial && flipCount == 1)
				{
					Time.timeScale = 1;
					GM.tutorial.gameObject.SetActive(false);
					showTutorial = false;
				}

				DisableOtherAnimations();
				animator.SetBool("ungroup", true);
				group = false;
			}
		}

		if (showTutorial && transform.position.z > 1.5f && !askedToStartFlipping)
		{
			askedToStartFlipping = true;
			Time.timeScale = 0;
			GM.tutHand.gameObject.SetActive(true);
			GM.tutText.text = GM.loc_cs.texts[9];
		}


		// The per-frame tilt grows by deltaTime each frame, so the longer the diver sits the
		// faster the pivot tips forward.
		if (stage == 1 && Time.timeScale > 0) // sit rotation
		{
			girlPivot.Rotate(girlPivot.right * sitRotPower);
			sitRotPower += Time.deltaTime * 1f;

			if (GM.abtests_cs.AB_bullsEye && !GM.showTutorial)
			{
				if (GM.level < 15 || GM.abtests_cs.AB_removeTarget)
				{
					CalcArrowsPosition();
				}
			}
		}


		if (!isUnderwater)
		{
			// Folds the pitch to a distance from upright: 350 becomes 10, 30 stays 30.
			diveAngle = transform.eulerAngles.x <= 180 ? transform.eulerAngles.x : 360 - transform.eulerAngles.x;
			// Each dip below 15 degrees counts half a flip; the flag re-arms only once the angle
			// is back at 15 or more, so one pass counts once.
			if (diveAngle < 15 && !isHalfFlip)
			{
				isHalfFlip = true;
				flipCount += 0.5f;
				// flipCount moves in steps of 0.5, so both halves of this check hold for any
				// positive value; feedback fires at 0.5, 1, 1.5 and so on.
				if (flipCount > 0 && (flipCount == (int)flipCount || flipCount == Mathf.Floor(flipCount) + 0.5f)) // increase variable when player completes 1 flip in the air
				{
					GM.ShowStats(0, flipCount);
					if (GM.vibrateIsOn && iOSHapticFeedback.Instance.IsSupported())
					{
						iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
					}
					if (GM.soundIsOn)
					{
						GM.flip.Play();
					}
				}
			}
			else if (diveAngle >= 15)
			{
				isHalfFlip = false;
			}
		}

	}


	void FixedUpdate()
	{
		// Torque keeps the body spinning while dynamic in the air, also during floatUp; grouped
		// spin is rotGroupFactor times stronger, three with the default.
		if ((!rb.isKinematic && !group && !isUnderwater) || floatUp)
		{
			rb.AddTorque(clockWise * transform.right * rotPower * Time.deltaTime); // ROTATE IN AIR (NON GROUPED)
		}
		else if (!rb.isKinematic && group && !isUnderwater)
		{
			rb.AddTorque(clockWise * transform.right * rotPower * rotGroupFactor * Time.deltaTime); // ROTATE IN AIR (GROUPED)
		}

		// More than 0.5 below the pool's origin a lift pushes up; once rising, drag above 0.75
		// decays by deltaTime per step and floatUp keeps that going.
		if (isUnderwater)
		{
			if (transform.position.y < pool.position.y - 0.5f)
			{
				rb.AddForce(Vector3.up * floatUpPower * Time.deltaTime); // FLOAT UP WHEN STUCK UNDER POOL WATER
			}
			if (rb.velocity.y >= 0 || floatUp)
			{
				if (rb.drag > 0.75f)
				{
					floatUp = true;
					rb.drag -= Time.deltaTime;
				}
			}
		}

	}

	IEnumerator JumpOff()
	{
		transform.parent = null;
		rb.isKinematic = false;

		// The impulse comes one frame after the body turns non-kinematic and leaves its parent.
		yield return null;

		if (GM.handStand)
		{
			// Handstand jumps push up at three quarters power and backward by 50, with a fixed -60
			// torque not scaled by clockWise.
			rb.AddForce(transform.up * jumpOffPower * 0.75f - transform.forward * 50, ForceMode.Impulse);
		}
		else
		{
			rb.AddForce(transform.up * jumpOffPower, ForceMode.Impulse);
		}

		if (GM.frontFlip)
		{
			rb.AddTorque(clockWise * transform.right * -20, ForceMode.Impulse);
		}
		else if (GM.handStand)
		{
			rb.AddTorque(transform.right * -60, ForceMode.Impulse);
			diverBody.transform.DOLocalMoveY(0.928f, 2.5f);
		}

		if (GM.vibrateIsOn && iOSHapticFeedback.Instance.IsSupported())
		{
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
		}
		if (GM.soundIsOn)
		{
			GM.flip.Play();
		}

		yield return new WaitForSeconds(1.5f);
		// Wind fades to silence over one second, 1.5 seconds after take-off.
		DOTween.To(() => GM.wind.volume, x => GM.wind.volume = x, 0, 1);
	}

	void OnTriggerEnter(Collider _col)
	{
		if (_col.tag == "water")
		{
			// alreadyCollidedWater keeps entry handling to one run per dive.
			if (isUnderwater || alreadyCollidedWater)
				return;
			isUnderwater = true;

			alreadyCollidedWater = true;

			foreach (TrailRenderer tr in trails)
				tr.enabled = false;
			foreach (ParticleSystem trs in trailsPS)
				trs.Stop();

			DisableOtherAnimations();
			animator.SetBool("ungroup", true);

			float preEntryDiveAngle = diveAngle;
			// Angles under 4 clamp to 2, then anything under 20 becomes -45/angle, a negative
			// value that lowers drag: 2 gives -22.5, 10 gives -4.5, 30 stays 30.
			if (diveAngle < 4)
			{
				diveAngle = 2;
			}
			if (diveAngle < 20)
			{
				diveAngle = -45f / diveAngle;
			}

			// drag calculation is based on pool depth, diver angle on pool entry pose
			rb.drag = 0.75f * (1 + 2.3f / -pool.position.y) + diveAngle / 45f;
			StartCoroutine(ChangeAngularDrag());

			cam_cs.Underwater();
			psBubbles.Play();

			// Scored from the angle before remapping: 10 gives 8, 27 gives 5, 50 or more gives 0.
			if (preEntryDiveAngle < 4)
			{
				entryScore = 10;
			}
			else if (preEntryDiveAngle < 8)
			{
				entryScore = 9;
			}
			else if (preEntryDiveAngle < 12)
			{
				entryScore = 8;
			}
			else if (preEntryDiveAngle < 18)
			{
				entryScore = 7;
			}
			else if (preEntryDiveAngle < 25)
			{
				entryScore = 6;
			}
			else if (preEntryDiveAngle < 30)
			{
				entryScore = 5;
			}
			else if (preEntryDiveAngle < 35)
			{
				entryScore = 4;
			}
			else if (preEntryDiveAngle < 40)
			{
				entryScore = 3;
			}
			else if (preEntryDiveAngle < 45)
			{
				entryScore = 2;
			}
			else if (preEntryDiveAngle < 50)
			{
				entryScore = 1;
			}
			else
			{
				entryScore = 0;
			}

			GM.ShowStats(2, entryScore);
			if (entryScore == 10)
			{
				GM.ShowAwards(1);
			}
			else if (entryScore == 9)
			{
				GM.ShowAwards(5);
			}

			StartCoroutine(TrackDepth());

			if (GM.soundIsOn)
			{
				if (entryScore > 5)
				{
					GM.splashSmall.Play();
					DOTween.To(() => GM.splashSmall.volume, x => GM.splashSmall.volume = x, 0, 1);
				}
				else
				{
					GM.splashBig.Play();
					DOTween.To(() => GM.splashBig.volume, x => GM.splashBig.volume = x, 0, 1);
				}

				GM.underwater.Play();
				GM.street.Stop();
			}

			//SLOW MOTION
			if (GM.abtests_cs.AB_slowmo1)
			{
				Slowmo();
			}
			else if (GM.abtests_cs.AB_slowmo2 && entryScore >= 9)
			{
				Slowmo();
			}
			else if (GM.abtests_cs.AB_slowmo3 && entryScore == 10)
			{
				Slowmo();
			}
		}
		else if (_col.tag == "jumpOff" && stage == 1)
		{
			stage++;
			DisableOtherAnimations();

			if (GM.frontFlip)
			{
				animator.SetBool("jumpFront", true);
			}
			else if (GM.handStand)
			{
				animator.SetBool("ungroup", true);
			}
			else
			{
				animator.SetBool("jump", true);
			}
			StartCoroutine(JumpOff());
		}
	}

	void OnCollisionEnter(Collision _col)
	{
		if (_col.gameObject.tag == "ground" || _col.gameObject.tag == "ring")
		{
			if (!GM.gameover)
			{
				// Underwater contacts more than 1 unit below the surface don't end the game.
				if (isUnderwater && (pool.position.y - transform.position.y) > 1f)
				{
					return;
				}

				StartCoroutine(GM.GameOver(0));

				rb.isKinematic = true;
				col.enabled = false;

				diverBody.SetActive(false);
				demolition.transform.parent = null;
				demolition.SetActive(true);

				// Pieces of the demolition model scatter with random impulses, y between -1 and
				// -0.1 so they fall.
				foreach (Rigidbody rb in rbs)
				{
					rb.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, -0.1f), Random.Range(-1f, 1f)), ForceMode.Impulse);
				}

				if (isUnderwater)
				{
					cam_cs.OnDestroyInWater();
				}

				if (GM.vibrateIsOn && iOSHapticFeedback.Instance.IsSupported())
				{
					iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
				}
				if (GM.soundIsOn)
				{
					GM.death.Play();
				}
			}
		}
		else if (_col.gameObject.tag == "duck" && !GM.gameover) // HIT THE DUCKS
		{
			// Untagging stops the same duck scoring again; a contact within 0.25 of its centre
			// along z counts as perfect.
			_col.gameObject.tag = "Untagged";
			StartCoroutine(duck_cs.TrackDepth());

			float dist = Mathf.Abs(_col.contacts[0].point.z - _col.gameObject.transform.position.z);
			if (dist < 0.25f)
			{
				ducksHitPerfect += 1;
				StartCoroutine(duck_cs.HugDiver());
				GM.ShowAwards(6);
			}

			ducksHit += 1;
			GM.ShowStats(1, ducksHit);
			GM.ShowAwards(3);
		}
		else if (_col.gameObject.tag == "bottom" && touchdown != 1) // floating touchdown
		{
			Touchdown();
		}
	}

	/// <summary>
	/// The touchdown flag makes repeated calls from collisions and TrackDepth score once; the
	/// camera stops looking at the diver during the shake and resumes after it.
	/// </summary>
	void Touchdown()
	{
		if (touchdown == 1)
			return;

		touchdown = 1;
		GM.ShowStats(4, 1);
		GM.ShowAwards(2);
		cam_cs.lookAt = false;
		cam_cs.transform.DOShakeRotation(1, 10, 10, 90, true).OnComplete(() => cam_cs.lookAt = true);
		if (GM.soundIsOn)
		{
			GM.touchdown.Play();
		}
	}

	void OnTriggerExit(Collider _col)
	{
		if (_col.tag == "ring")
		{
			GM.ShowAwards(0);
		}
	}

	/// <summary>
	/// Follows the lower of top and bottom. posYPrev is 0 until first set, so the loop runs only if
	/// that point starts below world y 0, and ends once a tick shows no further sinking.
	/// </summary>
	IEnumerator TrackDepth()
	{
		Transform currentBottom = top.position.y <= bottom.position.y ? top : bottom;

		// CHECK IF DIVER IS FALLING TO HIS DEATH
		while (posYPrev > currentBottom.position.y)
		{

			currentBottom = top.position.y <= bottom.position.y ? top : bottom;
			// Depth only deepens and is floored: 3.4 below the pool gives -4, shown as 4.
			if (Mathf.FloorToInt(currentBottom.position.y - pool.position.y) < depth)
			{
				depth = Mathf.FloorToInt(currentBottom.position.y - pool.position.y);
				GM.ShowStats(3, depth * -1);
			}

			// Offers tap-to-dive-deeper past 5 units deep from level 2 on, when the last tick sank
			// less than 0.2.
			if (GM.abtests_cs.AB_extraMoveUnderwater && GM.level > 1 && depth < -5
				&& (currentBottom.position.y - posYPrev) > -0.2f && !GM.tapDeeperIsPlaying)
			{
				StartCoroutine(GM.TapToDiveDeeper());
			}
			posYPrev = currentBottom.position.y;

			// TOUCHDOWN AFTER SLOWMO OR TOO FAST FALL
			if (currentBottom.position.y - pool.position.y <= -24.8f)
			{
				Touchdown();
			}
			yield return new WaitForSeconds(0.1f);

			// TOUCHDOWN BEFORE FINDING ON WHICH IS DOWN
			currentBottom = top.position.y <= bottom.position.y ? top : bottom;
			// Re-checks after the wait, as the lower end may have changed while the body turned.
			if (currentBottom.position.y - pool.position.y <= -24.8f)
			{
				Touchdown();
			}
		}

		// Mode 1 ends the game once sinking stops.
		StartCoroutine(GM.GameOver(1));
	}

	public void GroupUnderwater()
	{
		DisableOtherAnimations();
		animator.SetBool("group", true);
		group = true;

		rb.drag = 0.75f;
		rb.AddTorque(transform.right * rotPower * Time.deltaTime);

		// Change bubbles
		var em = psBubbles.emission;
		em.rateOverDistance = 3;
		var shape = psBubbles.shape;
		shape.scale = new Vector3(1, 0.27f, 0.87f);
	}

	/// <summary>
	/// Stops all spin on entry.
	/// </summary>
	IEnumerator ChangeAngularDrag()
	{
		rb.angularVelocity = Vector3.zero;
		yield return new WaitForFixedUpdate();
	}

	/// <summary>
	/// Clears every animator parameter with SetBool so only the one set next is active.
	/// </summary>
	public void DisableOtherAnimations(string _param = "")
	{
		foreach (AnimatorControllerParameter p in animator.parameters)
		{
			animator.SetBool(p.name, false);
		}
	}


	/// <summary>
	/// Predicts the landing spot: velocity starts at 7 along the body's up axis and steps by four
	/// frames of gravity until below the pool; with deltaTime 0.02 each step covers 0.08 seconds.
	/// The pause break matters because deltaTime is 0 then and the loop would never advance.
	/// </summary>
	void CalcArrowsPosition()
	{
		if (GM.targetIndex == 2)
		{
			return;
		}

		Vector3 temp_pos = transform.position;
		Vector3 temp_v = transform.up * arrowFactor;
		while (temp_pos.y > pool.position.y)
		{
			temp_v.y -= 9.81f * Time.deltaTime * 4;
			temp_pos = temp_pos + temp_v * Time.deltaTime * 4;
			if (Time.timeScale == 0)
			{
				break;
			}
		}

		Vector3 arrows_new_pos = arrows.position;
		arrows_new_pos.z = temp_pos.z;
		arrows.position = arrows_new_pos;

	}


	void Slowmo()
	{
		// Eases timeScale to 0.1 over velocity.y/-400 seconds (falling at 20 gives 0.05), then
		// back to 1 over 2 seconds on unscaled time.
		DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 0.1f, rb.velocity.y / -400).OnComplete(() =>
		{
			DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 1f, 2).SetUpdate(true);
		});
	}

	public void SetTrails()
	{
		foreach (TrailRenderer tr in trails)
			tr.enabled = false;

		foreach (ParticleSystem trs in trailsPS)
		{
			// trailIndex must be at least 2, since index 2 maps to the first material.
			trs.GetComponent<ParticleSystemRenderer>().sharedMaterial = trailsPSMats[GM.trailIndex-2];
			trs.gameObject.SetActive(true);
		}
	}
}
