/*
 * Fires the animator trigger named "in_" plus AnimationIndex on wake, e.g. index 2 fires "in_2".
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SetHudInTrigger : MonoBehaviour
    {
        public int AnimationIndex;

        private void Awake()
        {
            var animator = GetComponent<Animator>();
            animator.SetTrigger("in_" + AnimationIndex);
        }
    }
}
