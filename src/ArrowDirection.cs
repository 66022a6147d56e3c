using UnityEngine;

public enum ArrowDirection : int{
	left,//指向源左边
	right,//指向源右边
}
