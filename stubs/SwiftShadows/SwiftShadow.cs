// Stand-in for Swift Shadows (LostPolygon.SwiftShadows.SwiftShadow): a blob-shadow component, enabled or not.
using UnityEngine;

namespace LostPolygon.SwiftShadows
{
    public class SwiftShadow : MonoBehaviour { }
}
