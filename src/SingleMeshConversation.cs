/*
 * Merges the meshes of this object and its children into one new mesh on its own MeshFilter at
 * start and hides the source objects.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SingleMeshConversation : MonoBehaviour {

		public GameObject parentMesh;
		Vector3 size = new Vector3(1,1,1);

		void Start () {
			combineMeshes (parentMesh);
		}

		/// <summary>
		/// Matrices are baked in world space, so parentMesh is moved to the origin first and moved
		/// back afterwards. This object's own filter is among those found and disabled, which is
		/// why it is reactivated after combining.
		/// </summary>
		void combineMeshes (GameObject obj) {
			Vector3 pos=obj.transform.position;
			obj.transform.position = Vector3.zero;

			MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
			CombineInstance[] combine = new CombineInstance[filters.Length];

			for (int q=0;q<filters.Length;q++) {
				combine[q].mesh = filters[q].sharedMesh;
				combine[q].transform=filters[q].transform.localToWorldMatrix;
			filters[q].gameObject.SetActive (false);
			}

			transform.GetComponent<MeshFilter>().mesh = new Mesh();
			transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true, true);

			transform.gameObject.SetActive (true);
			obj.transform.position=pos;
		}
	
}
