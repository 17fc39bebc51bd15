using UnityEngine;

namespace VELVADOR.NFS
{
    /// <summary>
    /// The car's input settings, switched by Controls.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public bool AccelerometerForSteer;
        public bool AutoThrottle;
    }
}
