using UnityEngine;

public enum ObjectType : int {
	human,//人物
	goods,//道具
	sound,//声音
	Man = human,
	character = human,
}
