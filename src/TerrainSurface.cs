/*
 * Reads terrain texture weights at a world position: GetTextureMix samples one alphamap cell, and
 * GetMainTexture picks the layer with the highest weight.
 */
using UnityEngine;

public class TerrainSurface : MonoBehaviour {
	public static float[] GetTextureMix(Vector3 worldPos) {
		Terrain terrain = Terrain.activeTerrain;
		if (terrain == null) {
			return null;
		}
		TerrainData terrainData = terrain.terrainData;
		Vector3 terrainPos = terrain.transform.position;
		if (terrainData == null) {
			return null;
		}

		// For example, with the terrain at x 0, 1000 units wide and an alphamap 512 wide, a
		// worldPos.x of 250 gives mapX 128.
		int mapX = (int)(((worldPos.x - terrainPos.x) / terrainData.size.x) * terrainData.alphamapWidth);
		int mapZ = (int)(((worldPos.z - terrainPos.z) / terrainData.size.z) * terrainData.alphamapHeight);

		float[,,] splatmapData = terrainData.GetAlphamaps(mapX, mapZ, 1, 1);

		float[] cellMix = new float[splatmapData.GetUpperBound(2) + 1];

		for (int n=0; n<cellMix.Length; n++) {
			cellMix[n] = splatmapData[0, 0, n];
		}
		return cellMix;
	}
	
	public static int GetMainTexture (Vector3 worldPos) {
		float[] mix = GetTextureMix(worldPos);
		if (mix == null) {
			return 0;
		}
		
		// If every weight is 0, index 0 is returned; on a tie the lowest index wins, because only
		// a strictly larger weight replaces it.
		float maxMix = 0;
		int maxIndex = 0;
		
		for (int n=0; n<mix.Length; n++) {
			if (mix[n] > maxMix) {
				maxIndex = n;
				maxMix = mix[n];
			}
		}
		return maxIndex;
	}
}
