using UnityEngine;

namespace VELVADOR.NFS
{
    public class OverAllSounds : MonoBehaviour
    {
        /// <summary>
        /// Turns the game's sound off, or back on.
        /// </summary>
        public void SwitchSoundState()
        {
            AudioListener.pause = !AudioListener.pause;
        }
    }
}
