/*
 * Marker: TutorialEventButton removes itself from objects carrying this.
 */
using UnityEngine;

public class TutorialEventDelete : MonoBehaviour 
{
	void Awake()
	{

	}
}
