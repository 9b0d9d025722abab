/*
 * JsonUtility fills Recharge from the matching top-level key of Recharge.json.
 */
using System.Collections.Generic;
using UnityEngine;

public class Recharge_class
{
    public List<Recharge_struct> Recharge;
}
