/*
 * Copies the player's hint count into the label every frame, so spent or bought hints show at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class HintCountHud : MonoBehaviour
    {
        public Text CountText;

        private void Update()
        {
            CountText.text = PlayerManager.PlayerInstance.Hints.ToString();
        }
    }
}
