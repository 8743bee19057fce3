// Stand-in for Unity's UI, navigation and scene modules (UnityEngine.UI, UnityEngine.AI,
// UnityEngine.SceneManagement): the members that the game's scripts call, written from those calls.
using UnityEngine.AI;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition = 1;
    }
}

namespace UnityEngine.AI
{
    /// <summary>No navigation mesh: Engine.Run moves the agent straight toward its destination.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? target;
        public float speed = 3.5f;
        public bool autoBraking = true;
        public bool pathPending => false;

        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }

        public float remainingDistance => target.HasValue ? Vector3.Distance(transform.position, target.Value) : 0;

        internal void Move(float deltaTime)
        {
            if (target.HasValue && enabled)
                transform.position = Vector3.MoveTowards(transform.position, target.Value, speed * deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loading a scene destroys the objects of the one before; the host then builds the scene asked for.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            Engine.DestroyAll();
            active = new Scene { name = sceneName };
        }
    }
}
