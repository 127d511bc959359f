/*
 * Drives a character Animator through named triggers and plays the energy ball and explosion
 * sprite effects. Most methods skip SetTrigger while that trigger is still pending, and the combo
 * methods also require layer 0 to be in the Idle state, so overlapping calls do not queue repeat
 * animations. LaunchEnergyBallAnim chains the second ball halfway through the first.
 */
using UnityEngine;

public class CharAnim : MonoBehaviour 
{
	public GameObject energyBall;
	public GameObject secondEnergyBall;
	public GameObject explosion;
	public float launchSpellPrep;

	void Start()
	{
		launchSpellPrep = 0;
	}

	void Update()
	{
	
	}
		
	public void BaguetteSound()
	{
		SoundBank.Instance.PlayBaguette();
	}

	public void LaunchSpellAnim()
	{
		// GetBool on a trigger parameter reports whether it is set and not yet consumed by a
		// transition.
		if(!GetComponent<Animator>().GetBool("LaunchSpell"))
			GetComponent<Animator>().SetTrigger("LaunchSpell");
	}

	public void LaunchSpellLaunched()
	{
		if(!GetComponent<Animator>().GetBool("LaunchSpellPartOver"))
			GetComponent<Animator>().SetTrigger("LaunchSpellPartOver");
	}

	public void LaunchGameOverAnim()
	{
		// There is no pending check here, so repeated calls simply leave the trigger set.
		GetComponent<Animator>().SetTrigger("LaunchGameOver");
	}

	public void LaunchIdle()
	{
		if(!GetComponent<Animator>().GetBool("LaunchIdle"))
			GetComponent<Animator>().SetTrigger("LaunchIdle");
	}

	public void LaunchGoodJob()
	{
		GetComponent<Animator>().SetTrigger("LaunchGoodJob");
	}

	public void LaunchSmallCombo()
	{
		// Combos play only from Idle, so a combo during another animation shows nothing.
		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") && !GetComponent<Animator>().GetBool("LaunchSmallCombo"))
			GetComponent<Animator>().SetTrigger("LaunchSmallCombo");
	}

	public void LaunchBigCombo()
	{
		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle") && !GetComponent<Animator>().GetBool("LaunchBigCombo"))
			GetComponent<Animator>().SetTrigger("LaunchBigCombo");
	}

	public void LaunchEnergyBallAnim()
	{
		Debug.Log("huhuhu");
		energyBall.SetActive(true);
		UISpriteAnimationCustom animationBall = energyBall.GetComponent<UISpriteAnimationCustom>();
		// At 50% of the first ball's animation its delegate starts LaunchSecondEnergyBall, and
		// oneShotDelegate makes it fire only once.
		animationBall.myDelegate = LaunchSecondEnergyBall;
		animationBall.delegatePourcent = 0.5f;
		animationBall.useDelegate = true;
		animationBall.oneShotDelegate = true;
		animationBall.ResetToBeginning();
		animationBall.Play();
	}

	public void LaunchSecondEnergyBall()
	{
		secondEnergyBall.SetActive(true);
		UISpriteAnimationCustom animationBall = secondEnergyBall.GetComponent<UISpriteAnimationCustom>();
		animationBall.ResetToBeginning();
		animationBall.Play();
	}

	public void LaunchExplosionAnim()
	{
		// Only rewinds the explosion animation; it does not activate the object.
		explosion.GetComponent<UISpriteAnimation>().ResetToBeginning();
	}
}
