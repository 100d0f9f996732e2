// Rules of the enemies' movement that infantry and vehicles rest on, and lookatObj.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// Calls next 400 times for one rank, collects the indices it picks in InfantryDestination, and
	/// returns lowest..highest/count.
	/// </summary>
	static string Window(System.Func<int, Transform> next, int rank)
	{
		SortedSet<int> seen = new SortedSet<int>();
		for (int i = 0; i < 400; i++) seen.Add(System.Array.IndexOf(SmartWaveManager.InfantryDestination, next(rank)));
		return seen.Min + ".." + seen.Max + "/" + seen.Count;
	}

	[Fact]
	public void NextDestinationsStayWithinTheRangeCutAtTheEnds()
	{
		Engine.Reset();
		Transform[] points = new Transform[10];
		for (int i = 0; i < 10; i++) points[i] = new GameObject("Point " + i).transform;
		// Both arrays are the same points, so IndexOf on InfantryDestination works for vehicle
		// picks too.
		SmartWaveManager.InfantryDestination = SmartWaveManager.VehicleDestination = points;
		SmartWaveManager.maxRange = 2;
		GameObject go = new GameObject("Enemy");
		go.SetActive(false);
		ZombiScript infantry = go.AddComponent<ZombiScript>();
		VehicleControl vehicle = go.AddComponent<VehicleControl>();
		foreach (System.Func<int, Transform> next in new System.Func<int, Transform>[] { infantry.nextDestination, vehicle.nextVehicleDestination })
		{
			// With maxRange 2, rank 5 picks 3..7, all five values; rank 1 loses -1 and keeps 0..3;
			// rank 9 loses 10 and 11 and keeps 7..9.
			Assert.Equal("3..7/5", Window(next, 5));
			Assert.Equal("0..3/4", Window(next, 1));
			Assert.Equal("7..9/3", Window(next, 9));
		}
	}

	[Fact]
	public void LookatObjFacesItsTargetEveryFrame()
	{
		Engine.Reset();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(10, 0, 10);
		lookatObj look = new GameObject("Looker").AddComponent<lookatObj>();
		look.target = target;
		Engine.Frame();
		// A target at (10, 0, 10) seen from the origin lies 45 degrees off forward; the last
		// argument compares to two decimal places.
		Assert.Equal(45f, Vector3.Angle(look.transform.forward, Vector3.forward), 2);
		target.position = new Vector3(-10, 0, 0);
		// The next frame turns the object toward the moved target, showing it re-aims each frame.
		Engine.Frame();
		Assert.Equal(0f, Vector3.Angle(look.transform.forward, new Vector3(-1, 0, 0)), 2);
	}
}
