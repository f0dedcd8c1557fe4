using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// Sits on the scene's camera and hands it, and the mouse's screen position, to the scripts.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance { get; private set; }

        public Camera attachedCamera;

        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }

        private void Awake()
        {
            Instance = this;
            attachedCamera = GetComponent<Camera>();
        }
    }
}
