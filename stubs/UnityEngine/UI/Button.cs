// Stand-in for the Unity engine: UnityEngine.UI.Button.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// Unlike Unity's, this button never raises onClick itself.
        /// </summary>
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }
}
