// Stands in for Realistic Car Controller's car controller: the game only switches it on and off.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
}
