/*
 * Fires the "Received" trigger on an assigned Animator when a tile is handed a letter; Tile calls
 * it only when this component is present.
 */
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class WordSpellerTileAnimator : MonoBehaviour
    {
        public Animator AnimationController;

        public void OnReceive()
        {
            AnimationController.SetTrigger("Received");
        }
    }
}
