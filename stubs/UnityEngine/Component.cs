// Stand-in for Unity's engine API: Component, Behaviour, MonoBehaviour and Camera.
// Components are made only by GameObject.AddComponent (or by Instantiate).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Calls the named method after that many seconds of game (scaled) time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.AddInvoke(this, methodName, time);
        }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_Depth;
        [SerializeField]
        private float m_FieldOfView = 60f;

        public float depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        /// <summary>The vertical field of view, in degrees.</summary>
        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        /// <summary>The world point at distance position.z in front of the camera under the screen
        /// pixel (position.x, position.y): a perspective view of the whole screen.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = (float)Math.Tan(m_FieldOfView * Math.PI / 360.0) * position.z;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * halfWidth,
                (position.y / Screen.height * 2f - 1f) * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
