/*
 * Controls a target marker mesh. It is hidden on enable and tinted with color through its vertex
 * colours, then shown or hidden by the targeting code and retinted with lockOnColor while locked
 * on.
 */
using UnityEngine;
using UnityFramework.EventSystems;
using UnityFramework.Mesh;

namespace UnityFramework.GameObj.Actors
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class TargetIcon : MonoBehaviour , ITargetIcon
    {
        MeshRenderer meshRenderer;
        UnityEngine.Mesh mesh;

        public Color color;
        public Color lockOnColor;

        public void OnEnable()
        {
            meshRenderer = GetComponent<MeshRenderer>();
            meshRenderer.enabled = false;
            // MeshFilter.mesh gives this object its own mesh instance, so the tint does not alter
            // other icons sharing the asset.
            mesh = GetComponent<MeshFilter>().mesh;
            mesh.colors = Tools.SetVertexColours(mesh, color);
        }

        public void EnableRenderer()
        {
            meshRenderer.enabled = true;
        }

        public void DisableRenderer()
        {
            meshRenderer.enabled = false;
        }

        public void SetColor(bool isLockedOn)
        {
            if (isLockedOn)
                mesh.colors = Tools.SetVertexColours(mesh, lockOnColor);
            else if (!isLockedOn)
                mesh.colors = Tools.SetVertexColours(mesh, color);
        }
    }
}
