/*
 * Holds the lanes array that event triggers index by lane to reach points.
 */
using LostPolygon.SwiftShadows;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class TSMainManager : MonoBehaviour
{
	public TSLaneInfo[] lanes;

	[Serializable]
	public class VehicleTypePresets
	{
	}
}
