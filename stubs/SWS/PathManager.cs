// Stand-in for Simple Waypoint System's SWS.PathManager: a path of waypoint transforms and their positions.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
		public Transform[] waypoints = new Transform[0];

		public Vector3[] GetPathPoints()
		{
			Vector3[] points = new Vector3[waypoints.Length];
			for (int i = 0; i < waypoints.Length; i++) points[i] = waypoints[i].position;
			return points;
		}
	}
}
