/*
 * At start, bakes every child mesh into this object's MeshFilter using each child's world matrix
 * and hides the children. It then resets this object to the origin with no rotation and unit
 * scale, so the baked vertices show where the children were.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class CombineMesh : MonoBehaviour
{
    int meshFilterLength;
    private Vector3 size = new Vector3(1.0f, 1.0f, 1.0f);
    private Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
    // Start is called before the first frame update
    void Start()
    {
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        meshFilterLength = meshFilters.Length;
        CombineInstance[] combine = new CombineInstance[meshFilterLength];
        for (int i = 0; i < meshFilterLength; i++)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
            meshFilters[i].gameObject.active = false;

        }

        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        // GetComponentsInChildren also returns this object's own MeshFilter, so the loop
        // deactivated this object too; this line turns it back on.
        transform.gameObject.active = true;
        transform.localScale = size;
        transform.position = pos;
        transform.rotation = Quaternion.identity;

    }
     
}
