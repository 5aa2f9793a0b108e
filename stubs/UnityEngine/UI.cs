// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement and
// UnityEngine.AI (not Unity): plain UI holders, listener lists, scene loading through the host,
// and a NavMeshAgent that walks straight to its destination.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>
    /// Holds a value from 0 to 1 and raises onValueChanged when it changes.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (clamped == current)
                    return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame the scene's objects go and the scene of that name is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Moves its transform straight toward the destination at its speed each frame; no path finding.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        bool hasDestination;
        Vector3 target;

        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get { return hasDestination ? target : transform.position; }
            set { SetDestination(value); }
        }

        /// <summary>
        /// Always true, and SetDestination always returns true; in Unity both are false when the
        /// agent is not placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh
        {
            get { return true; }
        }

        public float remainingDistance
        {
            get { return Vector3.Distance(transform.position, destination); }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            if (!hasDestination)
                return;
            Vector3 from = transform.position;
            // Moves at full speed at once and stops exactly on the destination; Unity's agent
            // accelerates, brakes and honours a stopping distance.
            Vector3 to = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
            transform.position = to;
            velocity = Time.deltaTime > 0 && to != destination ? (to - from) / Time.deltaTime : Vector3.zero;
        }
    }
}
