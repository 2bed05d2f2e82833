using UnityEngine;

public class NavigationPath : MonoBehaviour
{
      public Navigate[] NavigateTo;
      public bool IsArrowsStraight;

      /// <summary>
      /// Holds the UI references the navigation arrow needs to point the player toward target.
      /// </summary>
      [System.Serializable]
      public class Navigate
      {
            public GameObject navigateArrow;                  // Navigation arrow object.
            public RectTransform navigateArrowTransform;      // Navigation arrow transform.
            public RectTransform targetTransform;             // Navigation UI target icon's transform.
            public Transform target;                          // Current target for navigating.
            public RCC_CarControllerV3 Player;                // Player.
            public Custom.Cities From;
            public Custom.Cities[] To;
      }
}
