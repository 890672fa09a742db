/*
 * At Start, calls the shared merge asset on this object once. Setting meshBool to true beforehand
 * skips the merge.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class CombineMeshes : MonoBehaviour
{
	public CombineMeshObject _combineMeshObject;
    MeshFilter[] meshFilters;
    CombineInstance[] combine;
    int _meshFiltersLenght;
    public bool meshBool = false;

    private void Start() {

         if(meshBool == false){
        _combineMeshObject.MeshCombination(this.gameObject,meshFilters,combine,_meshFiltersLenght);
        meshBool = true;
        }

    }
    
    void Update()
    {
      
    }
}
