using UnityEngine;

/// <summary>
/// Flight instructions of a "fly" zone: myCar enables it when the car enters the zone.
/// </summary>
public class flyInstructions : MonoBehaviour {
}
