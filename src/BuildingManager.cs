using UnityEngine;

//##########################################################

public class BuildingManager : MonoBehaviour {
}
