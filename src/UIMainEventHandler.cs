/*
 * An empty component that declares no fields or methods of its own.
 */
using UnityEngine;
using Dorvotra.UI;

public class UIMainEventHandler : MonoBehaviour {

   
}
