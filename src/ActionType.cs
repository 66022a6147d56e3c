using UnityEngine;

public enum ActionType : int{
	squatLeft,    //蹲着
	aimLeft,      //瞄准
	shootLeft,    //射击
	run,          //跑步
	squatRight,
	aimRight,
	shootRight,
	pickBomb,     //拾炸弹
	holdBomb,     //拿着炸弹
	throwBomb,    //扔炸弹
	changeMagazine,//换弹夹
	slideLeft,    //滑铲
	slideRight,
	holdRocket,
	launchRocket,	//发射火箭弹
	squatRun,   //蹲着跑步
	holdRocketRight,
	launchRocketRight,	//发射火箭弹
	standHideLeft,
	standHideRight,
	squatAim,
	slideDown,
	jump,
	squatShoot,
	walk,
	stand,
	FireBreast,//只用于Robot 开枪动作 搂火
	FireLeftArm,//只用于Robot 回头摆手
	FireLeftHand,//只用于Robot 左手持枪 开枪 垒火
	FireRightHand,//只用于Robot 右手持枪 开枪 
	JumpBeatLeftFist,//只用于Robot 向前 冲拳
	LiftRightHand,//只用于Robot 解除武装动作
	RightFist,//只用于Robot 右手冲拳
	Death,//死亡动画播放时间2秒，如果播放3秒会有bug
	fire,
	wave,
	backJump,
	stop,
	turn,
	report,
	command,
	victory,
	overTheShelter
}
