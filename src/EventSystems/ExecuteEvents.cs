/*
 * Walks a GameObject hierarchy and hands each visited object to Unity's ExecuteEvents.Execute,
 * which calls the callback on that object's handlers of type T. ExecuteDown covers one subtree,
 * and ExecuteAcrossAndDown widens that to the parent's subtree. ExecuteUp searches siblings and
 * ancestors and stops at the first object that can handle T. The GameObject extension overloads
 * forward to these walks with null event data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/**
 * Static wrapper methods for common operations around events.
 */
namespace UnityFramework.EventSystems
{
    public static class ExecuteEvents
    {
        /**
         * Execute a root gameObject and all children gameObjects.
         */
        public static void ExecuteDown<T>(GameObject root, BaseEventData eventData, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            // An explicit stack gives a depth-first, pre-order walk without recursion; children
            // are pushed in order and popped in reverse, so the last child of each object is
            // visited first.
            Stack<GameObject> stack = new Stack<GameObject>();
            stack.Push(root);

            while (stack.Count > 0)
            {
                GameObject gameObject = stack.Pop();
                // Runs before the children are pushed, so a parent always receives the event
                // before any of its descendants.
                UnityEngine.EventSystems.ExecuteEvents.Execute<T>(gameObject, eventData, callbackFunction);

                if (gameObject.transform.childCount > 0)
                {
                    foreach (Transform child in gameObject.transform)
                    {
                        stack.Push(child.gameObject);
                    }
                }
            }
        }


        /**
         * Execute across from the root node and any children.
         */
        public static void ExecuteAcrossAndDown<T>(GameObject root, BaseEventData eventData, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            Stack<GameObject> stack = new Stack<GameObject>();

            // Starting at the parent widens the walk to the parent, root's siblings and all their
            // descendants; e.g. for root B under P with children A, B, C, the order is P, then C's
            // subtree, B's subtree, A's subtree. With no parent this matches ExecuteDown.
            if (root.transform.parent != null)
            {
                stack.Push(root.transform.parent.gameObject);
            }
            else
            {
                stack.Push(root);
            }
            
            while (stack.Count > 0)
            {
                GameObject gameObject = stack.Pop();
                UnityEngine.EventSystems.ExecuteEvents.Execute<T>(gameObject, eventData, callbackFunction);

                if (gameObject.transform.childCount > 0)
                {
                    foreach (Transform child in gameObject.transform)
                    {
                        stack.Push(child.gameObject);
                    }
                }
            }
        }


        /**
         * Execute an action on a root node, and then it's parent, that parent's parent etc.
         */
        public static void ExecuteUp<T>(GameObject root, BaseEventData eventData, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            Stack<GameObject> stack = new Stack<GameObject>();
            stack.Push(root);

            while (stack.Count > 0)
            {
                GameObject gameObject = stack.Pop();
                // Only the first object with a usable handler for T gets the callback, and the
                // method returns right after; if none is found, nothing is called.
                if (UnityEngine.EventSystems.ExecuteEvents.CanHandleEvent<T>(gameObject))
                {
                    UnityEngine.EventSystems.ExecuteEvents.Execute<T>(gameObject, eventData, callbackFunction);
                    return;
                }
                else
                {
                    // The parent is pushed before its children, so siblings are popped and checked
                    // before the parent, and the grandparent is only reached once the parent is
                    // popped. Siblings' children are never pushed, so only the object, its
                    // siblings, its ancestors and their siblings are searched, up to the root. The
                    // Contains check keeps an already waiting parent from being pushed twice.
                    if (gameObject.transform.parent != null && !stack.Contains(gameObject.transform.parent.gameObject))
                    {
                        stack.Push(gameObject.transform.parent.gameObject);

                        if (gameObject.transform.parent.transform.childCount > 0)
                        {
                            foreach (Transform child in gameObject.transform.parent.transform)
                            {
                                if (!stack.Contains(child.gameObject))
                                {
                                    stack.Push(child.gameObject);
                                }
                            }
                        }
                    }
                }
            }
        }


        public static void Execute<T>(GameObject root, BaseEventData eventData, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            // Pass-through to Unity's single-object Execute; no children or parents are visited.
            UnityEngine.EventSystems.ExecuteEvents.Execute<T>(root, eventData, callbackFunction);
        }


        /**
         * The same walks called on the GameObject itself, with no event data.
         */
        public static void ExecuteDown<T>(this GameObject root, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            // These overloads pass null as event data, so callbacks must not rely on the data
            // argument.
            ExecuteDown<T>(root, null, callbackFunction);
        }

        public static void ExecuteAcrossAndDown<T>(this GameObject root, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            ExecuteAcrossAndDown<T>(root, null, callbackFunction);
        }

        public static void ExecuteUp<T>(this GameObject root, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            ExecuteUp<T>(root, null, callbackFunction);
        }
    }
}
