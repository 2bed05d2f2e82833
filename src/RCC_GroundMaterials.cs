using System;
using UnityEngine;

/// <summary>
/// Ground physic materials, friction settings, etc will be stored in this scriptable object.
/// </summary>
[Serializable]
public partial class RCC_GroundMaterials : ScriptableObject {
	static RCC_GroundMaterials instance;

	[Serializable]
	public partial class GroundMaterialFrictions
	{
		public float forwardStiffness, sidewaysStiffness, slip, damp;

		public GroundMaterialFrictions()
		{
			this.forwardStiffness = 1f;
			this.sidewaysStiffness = 1f;
			this.slip = 0.25f;
			this.damp = 1f;
		}
	}

    public static RCC_GroundMaterials Instance {
        get {
            // Loaded lazily from Resources on first access; if the asset is not at that path, the
            // property returns null and will try again on the next access.
            if (instance == null) {
                instance = Resources.Load("RCCAssets/RCC_GroundMaterials") as RCC_GroundMaterials;
            }

            return instance;
        }
    }
}
