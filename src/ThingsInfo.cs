using UnityEngine;

public class ThingsInfo : MonoBehaviour {

    public int Id;//物品Id
    public int Part;//装备部位
    public GameObject BuyBtn;//物品购买按键
    public GameObject EquipmentBtn;//物品装备按键
    public GameObject EquipedBtn;//物品卸载按键
    public UILabel Gold;//物品金币花费
}
