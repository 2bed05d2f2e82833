// Stand-in for Curvy Generator (FluffyUnderware.Curvy.Generator(.Modules)): the spline input module.
using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    public class CGModule : MonoBehaviour { }
}

namespace FluffyUnderware.Curvy.Generator.Modules
{
    public class InputSplinePath : CGModule
    {
        public CurvySpline Spline;
    }
}
