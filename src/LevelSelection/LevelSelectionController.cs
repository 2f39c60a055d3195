/*
 * Builds the level menu for the current level set: a header, then one button per level, styled as
 * locked, unlocked or completed. Every button shares LevelSelected, which finds the clicked item
 * through the event system's selected object. It ignores locked levels; otherwise it records the
 * level on App and loads GameScene.
 */
using Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.LevelSelection
{
    public class LevelSelectionController : MonoBehaviour
    {
        public GameObject LevelHeaderPrefab;
        public GameObject LevelItemLockedPrefab;
        public GameObject LevelItemUnlockedPrefab;
        public GameObject LevelItemCompletedPrefab;
        public GameObject Container;

        private LevelSet levelSet;

        private void Start()
        {
            levelSet = App.Instance.CurrentLevelSet;

            var headerGameObject = Instantiate(LevelHeaderPrefab, Container.transform);
            var levelHeader = headerGameObject.GetComponent<LevelSelectionHeader>();
            levelHeader.Init(levelSet);

            foreach (var level in levelSet.Levels)
            {
                // Locked takes priority: a level's won state picks the completed style only once
                // the level is unlocked.
                var prefab = level.IsUnlocked ? (level.HasBeenWon ? LevelItemCompletedPrefab : LevelItemUnlockedPrefab) : LevelItemLockedPrefab;
                var gameObject = Instantiate(prefab, Container.transform);
                var selectionItem = gameObject.GetComponent<LevelSelectionItem>();
                var levelButton = gameObject.GetComponent<Button>();
                selectionItem.Init(level);
                // Locked items get the listener too, and LevelSelected filters them out.
                levelButton.onClick.AddListener(LevelSelected);
            }
        }

        public void LevelSelected()
        {
            LevelSelectionItem levelSelectionItem = EventSystem.current.currentSelectedGameObject.GetComponent<LevelSelectionItem>();
            if (!levelSelectionItem.LevelData.IsUnlocked)
            {
                return;
            }

            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);
            // The level is recorded on App before the scene change is requested.
            App.Instance.CurrentLevel = levelSelectionItem.LevelData;
            App.Instance.LoadScene("GameScene");
        }
    }
}
