/*
 * Runs the tutorial as a fixed chain of steps, activating only the GameObject of the section whose
 * State matches the current one. Steps must advance in the order EMPTY, DRAG_CLOUDS, SWAP_TILES,
 * PROGRESS_BAR, and SetState ignores any other request.
 */
using Assets.Scripts.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Tutorial
{
    public class TutorialController : MonoBehaviour
    {
        public enum TutorialState
        {
            EMPTY,
            DRAG_CLOUDS,
            SWAP_TILES,
            PROGRESS_BAR
        }

        [Serializable]
        public struct TutorialSection
        {
            public TutorialState State;
            public GameObject Items;
        }

        public List<TutorialSection> Sections;

        [HideInInspector]
        public TutorialLevel Level;

        /// <summary>
        /// Starts at EMPTY as the enum's default value, which is what lets Awake enter DRAG_CLOUDS.
        /// </summary>
        TutorialState state;

        void Awake()
        {
            SetState(TutorialState.DRAG_CLOUDS);
        }

        bool IsValidTransition(TutorialState newState)
        {
            switch (newState)
            {
                case TutorialState.DRAG_CLOUDS:
                    return state == TutorialState.EMPTY;
                case TutorialState.SWAP_TILES:
                    return state == TutorialState.DRAG_CLOUDS;
                case TutorialState.PROGRESS_BAR:
                    return state == TutorialState.SWAP_TILES;
                default:
                    // EMPTY and any unlisted value are never valid targets, so the sequence cannot
                    // go back or restart.
                    return false;
            }
        }

        public void SetState(TutorialState newState)
        {
            if (!IsValidTransition(newState))
            {
                return;
            }

            this.state = newState;

            foreach (var section in Sections)
            {
                section.Items.SetActive(section.State == this.state);
            }
        }
    }
}
