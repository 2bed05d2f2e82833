/*
 * Base for triggers that take over a traffic car. SetCar stores the car's AI and navigation,
 * initialises the AI, can reserve the car and can queue a predefined path. Subclasses switch both
 * components together and resolve point references through the manager's lanes.
 */
using System.Collections.Generic;
using UnityEngine;


public abstract partial class TSEventTrigger : MonoBehaviour 
{
	protected TSMainManager manager;
	protected TSTrafficAI tAI;
	protected TSNavigation nav;
	public bool spawnCarOnStartingPoint;
	public List<TSNextLaneSelection> carPredefinedPath;

	[System.Serializable]
	public partial class TSPointReference
	{
		public int lane, connector, point;
	}
	
	public virtual void Awake()
	{
		manager = FindObjectOfType<TSMainManager>();
	}
	
	protected void DisableCarAI()
	{
		tAI.enabled = false;
		nav.enabled = false;
	}
	
	protected void EnableCarAI()
	{
		tAI.enabled = true;
		nav.enabled = true;
	}
	
	/// <summary>
	/// A connector of -1 means the point lies on the lane itself; any other value selects a
	/// connector of that lane.
	/// </summary>
	public TSPoints Point(TSPointReference point)
	{
		if (point.connector == -1)
		{
			return manager.lanes[point.lane].points[point.point];
		}
		return manager.lanes[point.lane].connectors[point.connector].points[point.point];
	}
	
	public virtual void SetCar(TSTrafficAI car)
	{
		tAI = car;
		nav = car.GetComponent<TSNavigation>();
		tAI.InitializeMe();
		if (spawnCarOnStartingPoint)
		{
			tAI.reservedForEventTrigger = true;
		}
		if (carPredefinedPath != null && carPredefinedPath.Count > 0)
		{
			nav.AddNextTrackToPath(carPredefinedPath);
		}
	}
}
