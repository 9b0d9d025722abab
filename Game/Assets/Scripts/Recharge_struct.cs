/*
 * Serializable record for one purchasable recharge product's table row.
 */
using System;

[Serializable]
public class Recharge_struct
{
    public int ID;
    public int Type;
    public float Price;
    public string Icon;
}
