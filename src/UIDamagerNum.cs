/*
 * Shows floating damage numbers. ShowDamagerNum sets a label's colour and text, then clones the
 * template object under the same parent at the given local position. It plays a random jump
 * animation on the clone's label and destroys the clone after one second. Critical hits are red
 * and choose between two animations; normal hits are white and choose among four.
 */
using UnityEngine;

public class UIDamagerNum : MonoBehaviour {
	public static UIDamagerNum uiDamagerNum;
	public UILabel DamagerNumLabel;
	public GameObject DamagerNumObj;
	
	float i_random=0;
	float i_time;

	GameObject DamagerNumClone=null;
	
	void Start () {
		// Only the first instance to start becomes the shared static reference.
		if (uiDamagerNum == null) uiDamagerNum = this;
	}
	/// <summary> 
	///  /t-传入需要输入的伤害值
	///  /t-传入是否是暴击伤害
	///  /t-传入暴击伤害显示的位置,特别传入特殊的坐标使语法在UI里能够显示出来
	/// </summary> 显示打击伤害
	public void ShowDamagerNum(int Num,bool _IsCriticalDamager,Vector3 pos){
		if(_IsCriticalDamager){
			DamagerNumLabel.color = Color.red;
		}else{
			DamagerNumLabel.color = Color.white;
		}
		DamagerNumLabel.text = Num.ToString();
		DamagerNumClone = Instantiate(DamagerNumObj.gameObject) as GameObject;
		// Sharing the template's parent makes the local position land in the same UI space.
		DamagerNumClone.transform.parent = DamagerNumObj.transform.parent;
		DamagerNumClone.transform.localScale = new Vector3(1f,1f,1f);
		DamagerNumClone.transform.localPosition = pos;
		DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.gameObject.SetActive(true);
		if(_IsCriticalDamager){
			// Critical hits split the 0 to 1 roll in half between two animations.
			i_random = Random.Range(0f,1f);
				if(i_random>=0.5f){
					DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampRH");
				}else{
					DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampLH");
				}
		}else{
			// Normal hits split the roll into quarters; for example, 0.6 falls in [0.5, 0.75) and
			// plays DamagerNumJampLH.
			i_random = Random.Range(0f,1f);
			if(i_random>=0.75f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampRH");
			}else if(0.5f<=i_random&&i_random<0.75f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampLH");
			}else if(0.25f<=i_random&&i_random<0.5f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampRL");
			}else if(0<=i_random&&i_random<0.25f){
				DamagerNumClone.GetComponent<UIDamagerNum>().DamagerNumLabel.animation.Play("DamagerNumJampLL");
			}
		}
		Destroy(DamagerNumClone,1f);
	}
}
