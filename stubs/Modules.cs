// Stand-in for the engine's AI, SceneManagement and UI modules, TextMesh Pro and Cinemachine: not those, only what src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    // Walks straight toward its destination.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? target;

        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        public float remainingDistance => Vector3.Distance(destination, transform.position);

        internal override void Tick()
        {
            if (isStopped) return;
            var way = destination - transform.position;
            float step = speed * Time.deltaTime;
            // Moves at full speed in a straight line from the first frame; Unity's agent
            // accelerates and follows a NavMesh path.
            transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // The host registers the scenes of the build by name, each with the method that builds it.
    public static class SceneManager
    {
        public static Dictionary<string, Action> scenes = new();
        static string active, pending;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string name)
        {
            if (scenes.ContainsKey(name)) pending = name;
            else Debug.Log($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            Engine.Load(scenes[active]);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}

namespace Cinemachine
{
    public class CinemachineComponentBase { }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public UnityEngine.Vector3 m_FollowOffset;
    }

    // The body stage of the camera's pipeline, as the Inspector sets it.
    public class CinemachineVirtualCamera : UnityEngine.MonoBehaviour
    {
        public CinemachineComponentBase body;
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => body as T;
    }
}
