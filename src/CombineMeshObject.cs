/*
 * An asset that runs the child-mesh merge on any parent passed to it, so components can share one
 * instance made from the asset menu.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[CreateAssetMenu(fileName = "CoinsMeshObject", menuName = "DorriDor/SingleMeshObject", order = 1)]
public class CombineMeshObject : ScriptableObject
{
    MeshFilter[] _meshFilters;
    CombineInstance[] _combine;
    private Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// The meshFilters, combine and length arguments are overwritten before they are used, so their
    /// incoming values have no effect. The parent needs its own MeshFilter; because that filter is
    /// in the loop, the parent is deactivated and then turned back on below.
    /// </summary>
    public void MeshCombination(GameObject parentMesh,MeshFilter[] meshFilters, CombineInstance[] combine, int meshFilterLenth)
    {
        meshFilters = parentMesh.GetComponentsInChildren<MeshFilter>();
        meshFilterLenth = meshFilters.Length;
        combine = new CombineInstance[meshFilterLenth];
        for (int i = 0; i < meshFilterLenth; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.active = false;

        }
        
        parentMesh.transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        parentMesh.transform.gameObject.active = true;
        parentMesh.transform.localScale = size;
        parentMesh.transform.position = pos;
        parentMesh.transform.rotation = Quaternion.identity;
    }
}
