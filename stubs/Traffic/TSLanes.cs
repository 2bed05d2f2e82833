// Stand-in for the Traffic System (TS*): lane data held by the TSMainManager.
using System;

[Serializable] public class TSNextLaneSelection { }
[Serializable] public class TSPoints { }
[Serializable] public class TSLaneConnector { public TSPoints[] points; }
[Serializable] public class TSLaneInfo { public TSPoints[] points; public TSLaneConnector[] connectors; }
