using UnityEngine;

public enum ShootBodyPosition : int{
	head,	//头
	leftUpperArm,//左上臂
	rightUpperArm,//右上臂
	spine,//脊柱中间位置
	leftFoot,//左脚
	rightFoot,//右脚
	none
}
