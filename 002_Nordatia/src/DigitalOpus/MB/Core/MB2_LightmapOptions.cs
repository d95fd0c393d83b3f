/*
 * Four choices for handling lightmapping and the UV2 channel when meshes are combined, from
 * keeping the current lightmapping to generating a new UV2 layout.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace DigitalOpus.MB.Core{
	#region Structural Data types 
	public enum MB2_LightmapOptions{
		preserve_current_lightmapping,
		ignore_UV2,
		copy_UV2_unchanged,
		generate_new_UV2_layout
	}; 

	#endregion
}
