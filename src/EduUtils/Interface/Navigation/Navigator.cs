/*
 * One Navigator, made on the first getInstance call and reused after that, which loads a scene by
 * name through SceneManager.LoadScene.
 */
using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    public class Navigator
    {
        private static Navigator instance;

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                instance = new Navigator();
            }
            return instance;
        }

        public void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }
    }
}
