/*
 * Option enums for mesh and texture baking: the packing algorithm, output target, validation
 * depth, log verbosity, which objects to combine and the renderer type.
 */
using UnityEngine;
using DigitalOpus.MB.Core;

namespace DigitalOpus.MB.Core{
    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures,
        MeshBakerTexturePacker,
        MeshBakerTexturePacker_Fast,
    }

	public enum MB2_OutputOptions
	{
		bakeIntoSceneObject,
		bakeMeshAssetsInPlace,
		bakeIntoPrefab,
	}
	public enum MB2_ValidationLevel
	{
		none,
		quick,
		robust,
	}
    /// <summary>
    /// Ordinals grow with verbosity, from none at 0 to trace at 5, so a level can be checked
    /// against a threshold with &gt;= (a setting of info at 3 passes error, warn and info).
    /// </summary>
    public enum MB2_LogLevel
    {
        none,
        error,
        warn,
        info,
        debug,
        trace
    }

	public enum MB_ObjsToCombineTypes
	{
		prefabOnly,
		sceneObjOnly,
		dontCare
	}

	/// <summary>
	/// These names overlap MB2_OutputOptions but the numbers differ: bakeIntoPrefab is 0 here and 2
	/// there. Converting between the two enums by integer cast does not keep the meaning.
	/// </summary>
	public enum MB_OutputOptions
	{
		bakeIntoPrefab,
		bakeMeshsInPlace,
		bakeTextureAtlasesOnly,
		bakeIntoSceneObject
	}

	public enum MB_RenderType
	{
		meshRenderer,
		skinnedMeshRenderer
	}

}
