// Stand-in for the Traffic System (TS*): a traffic car's planned path.
using System.Collections.Generic;
using UnityEngine;

public class TSNavigation : MonoBehaviour
{
    public List<TSNextLaneSelection> path = new List<TSNextLaneSelection>();

    public void AddNextTrackToPath(List<TSNextLaneSelection> tracks)
    {
        path.AddRange(tracks);
    }
}
