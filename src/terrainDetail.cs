/*
 * Sets the active terrain's detail draw distance on Awake and again each time this object is about
 * to render.
 */
using UnityEngine;

public class terrainDetail : MonoBehaviour
{
    public float desiredTerrainDetail = 500;
    // Use this for initialization
    void Awake()
    {
        Terrain.activeTerrain.detailObjectDistance = desiredTerrainDetail;
    }

    void OnWillRenderObject()
    {
        Terrain.activeTerrain.detailObjectDistance = desiredTerrainDetail;
    }
}
