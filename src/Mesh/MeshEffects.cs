using System.Collections;
using UnityEngine;

namespace UnityFramework.Mesh
{
    /// <summary>
    /// Flashes this object's mesh by its vertex colours: a float flashes for that many seconds, an
    /// int that many times.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public class MeshEffects : MonoBehaviour, IMeshEffects
    {
        public Color color = Color.white;
        public Color flashColor = new Color(1f, 0f, 0f);
        public float flashTime = 0.1f;

        UnityEngine.Mesh mesh;
        Coroutine flashCoroutine;

        /// <summary>
        /// Reading MeshFilter.mesh gives this object its own mesh, so other copies keep their colour.
        /// </summary>
        public void Awake()
        {
            mesh = GetComponent<MeshFilter>().mesh;
            mesh.colors = Tools.SetVertexColours(mesh, color);
        }

        public void ImpactFlash(float duration)
        {
            ResetBehaviour();
            flashCoroutine = StartCoroutine(Flash(Mathf.Max(1, (int)(duration / (flashTime * 2)))));
        }

        public void ImpactFlash(int numberOfFlashes)
        {
            ResetBehaviour();
            flashCoroutine = StartCoroutine(Flash(numberOfFlashes));
        }

        public void ResetBehaviour()
        {
            if (flashCoroutine != null)
                StopCoroutine(flashCoroutine);
            mesh.colors = Tools.SetVertexColours(mesh, color);
        }

        /// <summary>
        /// Each flash shows flashColor for flashTime, then the normal colour for flashTime.
        /// </summary>
        public IEnumerator Flash(int numberOfFlashes)
        {
            for (int i = 0; i < numberOfFlashes; i++)
            {
                mesh.colors = Tools.SetVertexColours(mesh, flashColor);
                yield return new WaitForSeconds(flashTime);
                mesh.colors = Tools.SetVertexColours(mesh, color);
                yield return new WaitForSeconds(flashTime);
            }
        }
    }
}
