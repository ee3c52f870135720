/*
 * Empty MonoBehaviour that serves as the base class of UserController.
 */
using UnityEngine;

public class PageController : MonoBehaviour
{
	public PageController()
	{
	}

	void  Start()
	{
	}
}
