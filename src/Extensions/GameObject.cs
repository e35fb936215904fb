using UnityEngine;

namespace UnityFramework.Extensions
{
    /// <summary>
    /// Helpers on the engine's GameObject; the effect methods place a copy of a prefab and destroy
    /// it after a delay.
    /// </summary>
    public static class GameObject
    {
        public static T AddComponentIfNotExist<T>(UnityEngine.GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static void SetChildrenActive(UnityEngine.GameObject gameObject, bool isActive)
        {
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// The copy stands at this object's pose, unparented, so it stays where it was spawned.
        /// </summary>
        public static UnityEngine.GameObject InstantiateThenDestroy(this UnityEngine.GameObject gameObject, UnityEngine.GameObject prefab, float delay = 3)
        {
            UnityEngine.GameObject instance = Object.Instantiate(prefab, gameObject.transform.position, gameObject.transform.rotation);
            Object.Destroy(instance, delay);
            return instance;
        }

        /// <summary>
        /// The copy becomes a child of this object, so it follows it.
        /// </summary>
        public static UnityEngine.GameObject InstantiateChildThenDestroy(this UnityEngine.GameObject gameObject, UnityEngine.GameObject prefab, float delay = 3)
        {
            UnityEngine.GameObject instance = gameObject.InstantiateThenDestroy(prefab, delay);
            instance.transform.SetParent(gameObject.transform);
            return instance;
        }
    }
}
