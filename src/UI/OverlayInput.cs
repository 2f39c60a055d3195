/*
 * Shows or hides an overlay with a key. Each release of ToggleKey flips the state, and the canvas
 * and every other script under it are enabled or disabled to match.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class OverlayInput : MonoBehaviour
    {
        public KeyCode ToggleKey = KeyCode.Semicolon;
        public bool ShouldStartEnabled;

        private Canvas canvas;
        private bool isEnabled;

        private void Awake()
        {
            canvas = GetComponent<Canvas>();
            isEnabled = ShouldStartEnabled;
            // Applies the starting state once on wake.
            SwitchEnabled();
        }

        private void SwitchEnabled()
        {
            canvas.enabled = isEnabled;

            var monos = GetComponentsInChildren<MonoBehaviour>();
            foreach (var mono in monos)
            {
                // This script is skipped so it keeps running Update and can turn the overlay back
                // on.
                if (mono != this)
                {
                    mono.enabled = isEnabled;
                }
            }
        }

        private void Update()
        {
            if (Input.GetKeyUp(ToggleKey))
            {
                isEnabled = !isEnabled;
                SwitchEnabled();
            }
        }
    }
}
