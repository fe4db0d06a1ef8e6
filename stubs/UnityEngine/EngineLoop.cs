// Stand-in for the Unity engine (not Unity's code): the engine's own loop and the life cycle it
// runs. Unity has no such public class; the example and the tests call it where the engine would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();

        /// <summary>
        /// Each frame runs Start once for every active, enabled behaviour that has not started,
        /// then Update for each, then moves Time.time on by Time.deltaTime.
        /// </summary>
        public static void RunFrames(int count)
        {
            for (int frame = 0; frame < count; frame++)
            {
                List<MonoBehaviour> live = LiveBehaviours().ToList();
                foreach (MonoBehaviour behaviour in live.Where(b => !b.m_Started))
                {
                    behaviour.m_Started = true;
                    behaviour.Call("Start");
                }
                foreach (MonoBehaviour behaviour in live.Where(IsLive))
                {
                    behaviour.Call("Update");
                }
                Time.time += Time.deltaTime;
            }
        }

        internal static IEnumerable<T> Components<T>()
        {
            return s_GameObjects.ToList().SelectMany(go => go.m_Components.OfType<T>());
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            return Components<MonoBehaviour>().Where(IsLive);
        }

        private static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.m_Awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                behaviour.Call("Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.Call("OnEnable");
            }
        }

        /// <summary>
        /// Called for an object whose activeInHierarchy has just changed: its behaviours and those
        /// of its active children wake and enable, or disable.
        /// </summary>
        internal static void Activate(GameObject gameObject, bool active)
        {
            if (gameObject.m_Destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.m_Components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    Enable(behaviour);
                }
                else if (behaviour.m_Awoken && behaviour.enabled)
                {
                    behaviour.Call("OnDisable");
                }
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Transform child = gameObject.transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject, active);
                }
            }
        }

        internal static void DestroyTree(GameObject gameObject)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                DestroyTree(gameObject.transform.GetChild(i).gameObject);
            }
            foreach (MonoBehaviour behaviour in gameObject.m_Components.OfType<MonoBehaviour>().Where(b => b.m_Awoken))
            {
                if (behaviour.enabled && gameObject.activeInHierarchy)
                {
                    behaviour.Call("OnDisable");
                }
                behaviour.Call("OnDestroy");
            }
            foreach (Component component in gameObject.m_Components)
            {
                component.m_Destroyed = true;
            }
            gameObject.m_Destroyed = true;
            s_GameObjects.Remove(gameObject);
        }
    }
}
