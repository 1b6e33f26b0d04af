// Stand-in simples do motor Unity: objetos, componentes, corrotinas, câmera e sprites.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Como no Unity, um objeto destruído é igual a null
        private static bool Gone(Object o) => o is null || ((o as Component)?.gameObject ?? o).destroyed;
        /// <summary>
        /// A component counts as null only once its GameObject is destroyed, so destroying the
        /// component alone leaves it non-null and still on its object, unlike in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.components.Clear();
            foreach (Component component in original.components)
            {
                // Components are copied shallowly and child objects are not cloned, whereas
                // Unity's Instantiate copies the whole hierarchy. The rotation argument is
                // ignored.
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            Engine.Play(clone);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        // O filho segue o pai pelo seu deslocamento
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Only the parent's position is added here, whereas Unity also applies the parent's
            // scale and rotation.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

        private IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        private int dueFrame;

        // Avança até o próximo yield quando a espera acabou
        internal void Step()
        {
            if (Engine.frame < dueFrame || routine.Current is Coroutine inner && !inner.done)
            {
                return;
            }
            done = !routine.MoveNext();
            dueFrame = Engine.frame + (routine.Current is WaitForSeconds wait ? (int)MathF.Round(wait.seconds * Engine.framesPerSecond) : 1);
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// The aspect is fixed to a 1920 by 1080 screen, which ScreenToWorldPoint also assumes,
        /// whereas Unity takes both from the actual screen.
        /// </summary>
        public float aspect => 1920f / 1080f;

        public static Camera main => Engine.objects.Find(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x / 1920f - 0.5f) * 2 * orthographicSize * aspect, center.y + (position.y / 1080f - 0.5f) * 2 * orthographicSize, center.z + position.z);
        }

        internal bool Sees(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return Math.Abs(offset.x) <= orthographicSize * aspect && Math.Abs(offset.y) <= orthographicSize;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        internal bool visible;
    }
}
