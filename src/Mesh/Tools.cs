/*
 * Gathers every mesh under a parent and merges the meshes into batches that stay within a vertex
 * limit, then destroys the source objects. Each combined mesh goes onto a new static child object
 * with a filter, a renderer and an optional collider. A separate helper builds a vertex colour
 * array with one colour for every vertex.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Rendering;

namespace UnityFramework.Mesh
{
    public class Tools
    {
        /// <summary>
        /// Returns the combined meshes in build order; each also becomes a child named SubMesh0,
        /// SubMesh1 and so on under parent, on the given layer, with material applied only when one
        /// is passed.
        /// </summary>
        public static List<UnityEngine.Mesh> CombineMeshesFromChildren(GameObject parent, int layer, Material material = null, bool hasCollider = true)
        {
            var combineMeshes = new List<UnityEngine.Mesh>();
            var meshFilters = parent.GetComponentsInChildren<MeshFilter>();
            var combineInstances = new List<CombineInstance>();

            int vertexCount = 0;
            for (int i = 0; i < meshFilters.Length; i++)
            {
                // Filters without a mesh add nothing to a batch, but their GameObjects are still
                // destroyed below.
                if (meshFilters[i].sharedMesh != null)
                {
                    var combineInstance = new CombineInstance();
                    combineInstance.mesh = meshFilters[i].sharedMesh;
                    // Baking localToWorldMatrix puts each source mesh's vertices in world space
                    // inside the combined mesh.
                    combineInstance.transform = meshFilters[i].transform.localToWorldMatrix;

                    int vertexTotal = vertexCount + meshFilters[i].sharedMesh.vertexCount;
                    // Closes the batch before the running total would pass 32767: counts 20000
                    // then 15000 give 35000, so the first batch is built and the count restarts at
                    // 15000. A single mesh over the limit still forms its own batch, because an
                    // empty batch is never closed.
                    if (vertexTotal > 32767 && combineInstances.Count > 0)
                    {
                        UnityEngine.Mesh newMesh = new UnityEngine.Mesh();
                        newMesh.CombineMeshes(combineInstances.ToArray());
                        combineMeshes.Add(newMesh);

                        combineInstances = new List<CombineInstance>();
                        vertexCount = meshFilters[i].sharedMesh.vertexCount;
                    }
                    else
                    {
                        vertexCount = vertexTotal;
                    }

                    combineInstances.Add(combineInstance);
                }

                // Runs for every filter found, with or without a mesh; Unity carries out Destroy
                // at the end of the frame.
                Object.Destroy(meshFilters[i].gameObject);
            }

            // Builds the last open batch; with no meshes at all the list stays empty and no child
            // is created.
            if (combineInstances.Count > 0)
            {
                UnityEngine.Mesh mesh = new UnityEngine.Mesh();
                mesh.CombineMeshes(combineInstances.ToArray());
                combineMeshes.Add(mesh);
            }

            foreach (var combinedMesh in combineMeshes)
            {
                GameObject actionTriggersParent = new GameObject(string.Format("SubMesh{0}", combineMeshes.IndexOf(combinedMesh)));
                actionTriggersParent.transform.SetParent(parent.transform);
                actionTriggersParent.isStatic = true;
                actionTriggersParent.layer = layer;

                MeshFilter meshFilter = Extensions.GameObject.AddComponentIfNotExist<MeshFilter>(actionTriggersParent);
                MeshRenderer meshRenderer = Extensions.GameObject.AddComponentIfNotExist<MeshRenderer>(actionTriggersParent);
                MeshCollider meshCollider = Extensions.GameObject.AddComponentIfNotExist<MeshCollider>(actionTriggersParent);

                if (material != null)
                {
                    meshRenderer.material = material;
                }

                meshFilter.mesh.Clear();
                meshFilter.mesh = combinedMesh;

                // The collider is emptied first, so when hasCollider is false the child keeps a
                // MeshCollider with no mesh.
                meshCollider.sharedMesh = null;
                meshRenderer.shadowCastingMode = ShadowCastingMode.TwoSided;

                if (hasCollider)
                {
                    meshCollider.sharedMesh = meshFilter.mesh;
                }

                actionTriggersParent.SetActive(true);
            }

            parent.SetActive(true);

            return combineMeshes;
        }

        /// <summary>
        /// Leaves mesh unchanged and returns a new array sized to its vertex count, with every
        /// entry set to color.
        /// </summary>
        public static Color[] SetVertexColours(UnityEngine.Mesh mesh, Color color)
        {
            Vector3[] verts = mesh.vertices;
            Color[] tempVertCols = new Color[verts.Length];

            for (int i = 0; i < verts.Length; i++)
            {
                tempVertCols[i] = color;
            }

            return tempVertCols;
        }
    }
}
