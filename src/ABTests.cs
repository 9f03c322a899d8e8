using UnityEngine;

/// <summary>
/// The A/B test flags of this install's cohort, on the object tagged "abtests".
/// </summary>
public class ABTests : MonoBehaviour
{
	public bool AB_noOvershoot;
	public bool AB_firstDuckDepth;
	public bool AB_addShop;
	public bool AB_rewardingAnimationScore;
	public bool AB_changeDiverColorOnWin;
	public bool AB_particlesOnFinish;
	public bool AB_skipDuration;
	public bool AB_replayTutorial;
	public bool AB_bullsEye;
	public bool AB_removeTarget;
	public bool AB_extraMoveUnderwater;
	public bool AB_stopRedRings;
	public bool AB_slowmo1;
	public bool AB_slowmo2;
	public bool AB_slowmo3;
	public bool AB_verticalEntry;
	public bool AB_trailColor;
	public bool AB_newTrails;
}
