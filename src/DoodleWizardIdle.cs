/*
 * Declares a component that holds no data and does nothing.
 */
using UnityEngine;

public class DoodleWizardIdle : MonoBehaviour 
{

}
