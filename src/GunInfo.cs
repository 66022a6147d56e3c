using UnityEngine;

/// <summary>
/// Holds the NGUI references for one shop entry; InitGundata finds it on the Shop_GunsObj entry
/// with the gun's index and turns on BuyBtn or EquipmentBtn. EquipedBtn is not touched by the shown
/// code.
/// </summary>
public class GunInfo : MonoBehaviour {

    public int GunId;
    public GameObject GunInfoObj; //自己
    public UITexture GunTexture; //图片
    public UILabel Name; //名称
    public int GunLevelLock; //关卡id

    public UILabel Damage; //伤害
    public UILabel Size; //弹夹
    public UILabel Rate; //射速
    public UILabel ReloadSpeed; //换弹速度

    public GameObject BuyBtn; //购买按钮
    public GameObject EquipmentBtn;
    public GameObject EquipedBtn;

    public UILabel BuyGold; //购买的价格
}
