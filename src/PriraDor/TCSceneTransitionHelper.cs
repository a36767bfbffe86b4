using UnityEngine;
using UnityEngine.SceneManagement;

namespace PriraDor
{
    /// <summary>
    /// The one place the menus and levels load scenes through.
    /// </summary>
    public class TCSceneTransitionHelper : MonoBehaviour
    {
        public static TCSceneTransitionHelper Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void StartLoadingScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
