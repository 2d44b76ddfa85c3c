// Stand-in for the Huawei payment component: the game only holds it as a field.
using UnityEngine;

public class HuaWeiPay : MonoBehaviour { }
