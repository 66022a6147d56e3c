/*
 * Converts Animator parameter names and full state paths to integer hashes once in Awake and
 * stores them in public fields, so other components can pass ints to an Animator instead of
 * strings. The first group hashes bare parameter names. The rest hash "Base Layer." paths, which
 * is the form an Animator reports as a state's full path hash. Each field holds zero until this
 * component's Awake has run.
 */
using UnityEngine;

public class AnimatorHashID : MonoBehaviour
{
	//与动作状态有关的hashCode
	public  int m_state;
	public  int m_isHoldRocket;
	public  int m_launchRocketTrigger;
	public  int m_pickBombTrigger;
	public  int m_holdRocketTrigger;

	public int m_standHighPort;
	public int m_standHoldGun;
	public int m_run;
	public int m_walk;
	public int m_stand;
	public int m_squatLeft;
	public int m_squatRight;
	public int m_aimLeft;
	public int m_aimRight;
	public int m_shootLeft;
	public int m_shootRight;
	public int m_changeMagazine;
	public int m_pickBomb;
	public int m_holdBomb;
	public int m_throwBomb;
	public int m_holdRocket;
	public int m_launchRocket;
	public int m_victory;
	public int m_overTheShelter;
	public int m_slideLeft;
	public int m_slideRight;
	public int m_standHideLeft;
	public int m_standHideRight;
	public int m_jump;
	/// <summary>
	/// Although declared among the state fields, this is assigned a bare parameter name in Awake,
	/// so it is a parameter hash like the triggers above.
	/// </summary>
	public int m_changeMagazineTrigger;
	public int m_bicycleBreathLeft;
	public int m_bicycleBreathRight;
	public int m_bicycleHideLeft;
	public int m_bicycleHideRight;
	public int m_bicycleShootLeft;
	public int m_bicycleShootRight;
	public int m_slideDown;
	
	/// <summary>
	/// Unity runs every Awake of a scene's initial objects before any Start, so readers that wait
	/// until Start see these filled.
	/// </summary>
	void Awake()
	{
		m_state				 = Animator.StringToHash("StateI");
		m_isHoldRocket 		 = Animator.StringToHash("IsHoldRocket");
		m_changeMagazineTrigger = Animator.StringToHash("ChangeMagazineTrigger");
		m_launchRocketTrigger = Animator.StringToHash("LaunchRocketTrigger");
		m_pickBombTrigger     = Animator.StringToHash("PickBombTrigger");
		m_holdRocketTrigger   = Animator.StringToHash("HoldRocketTrigger");
		m_standHighPort		  = Animator.StringToHash("Base Layer.StandHighPort");
		m_standHoldGun		  = Animator.StringToHash("Base Layer.StandHoldGun");
		m_victory			  = Animator.StringToHash("Base Layer.Victory");
		// Field names do not always match the hashed state: the squat fields hold the SquatHide
		// states, and m_changeMagazine holds ChangeMagazineSquat.
		m_squatLeft			  = Animator.StringToHash("Base Layer.SquatHideLeft");
		m_aimLeft			  = Animator.StringToHash("Base Layer.AimLeft");
		m_shootLeft			  = Animator.StringToHash("Base Layer.ShootLeft");
		m_run				  = Animator.StringToHash("Base Layer.Run");
		m_squatRight		  = Animator.StringToHash("Base Layer.SquatHideRight");
		m_aimRight			  = Animator.StringToHash("Base Layer.AimRight");
		m_shootRight		  = Animator.StringToHash("Base Layer.ShootRight");
		m_pickBomb			  = Animator.StringToHash("Base Layer.PickBomb");
		m_holdBomb			  = Animator.StringToHash("Base Layer.HoldBomb");
		m_throwBomb			  = Animator.StringToHash("Base Layer.ThrowBomb");
		m_holdRocket		  = Animator.StringToHash("Base Layer.HoldRocket");
		m_launchRocket		  = Animator.StringToHash("Base Layer.LaunchRocket");
		m_changeMagazine	  = Animator.StringToHash("Base Layer.ChangeMagazineSquat");
		m_slideLeft			  = Animator.StringToHash("Base Layer.SlideLeft");
		m_slideRight		  = Animator.StringToHash("Base Layer.SlideRight");
		m_bicycleBreathLeft   = Animator.StringToHash("Base Layer.BicycleBreathLeft");
		m_bicycleBreathRight  = Animator.StringToHash("Base Layer.BicycleBreathRight");
		m_bicycleHideLeft	  = Animator.StringToHash("Base Layer.BicycleHideLeft");
		m_bicycleHideRight    = Animator.StringToHash("Base Layer.BicycleHideRight");
		m_bicycleShootLeft    = Animator.StringToHash("Base Layer.BicycleShootLeft");
		m_bicycleShootRight   = Animator.StringToHash("Base Layer.BicycleShootRight");
		m_slideDown 		  = Animator.StringToHash("Base Layer.SlideDown");
		m_jump				  = Animator.StringToHash("Base Layer.Jump");
		m_walk				  = Animator.StringToHash("Base Layer.Walk");
		m_stand                  = Animator.StringToHash("Base Layer.Stand");
	}
}
