using UnityEngine;

//##########################################################

public class MoneyNumber : MonoBehaviour {
}
