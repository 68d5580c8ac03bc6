// Stand-in for Unity's UnityEngine.SceneManagement and UnityEngine.Networking (only so their usings compile).
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
