// Stand-in for the Traffic System (TS*): lane data held by the TSMainManager; a lane is the polyline through its points.
using System;
using UnityEngine;

[Serializable] public class TSNextLaneSelection { }
[Serializable] public class TSPoints { public Vector3 point; }
[Serializable] public class TSLaneConnector { public TSPoints[] points; }
[Serializable] public class TSLaneInfo { public TSPoints[] points; public TSLaneConnector[] connectors; }
