// Stand-in for the VRTK toolkit's grabbable object; Grab and Ungrab are the host's hand.
using UnityEngine;

namespace VRTK
{
    public class VRTK_InteractableObject : MonoBehaviour
    {
        bool grabbed;

        public bool IsGrabbed() => grabbed;

        /// <summary>Makes the hand let go of the object.</summary>
        public void ForceStopInteracting() { grabbed = false; }

        public void Grab() { grabbed = true; }
        public void Ungrab() { grabbed = false; }
    }
}
