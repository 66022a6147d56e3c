/*
 * Groups a gun type with Exp and Gold arrays; both start null.
 */
using UnityEngine;

public class UpgradeGun {

    public int Type;
    public int[] Exp;
    public int[] Gold;
}
