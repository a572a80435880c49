// Stand-in for the minimap: only the transform it follows. Drawing the map is not rebuilt.
using UnityEngine;

public class MapCanvasController {
	public static Transform playerTransform;
}
