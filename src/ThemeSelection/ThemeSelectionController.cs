/*
 * Builds the theme list at scene start: a spacer, the progress widget, one card per loaded level
 * set in list order, then a closing spacer. Clicking a card opens level selection for its set only
 * when that set is unlocked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Game;

namespace Assets.Scripts.ThemeSelection
{
    public class ThemeSelectionController : MonoBehaviour
    {
        public GameObject ThemeContainer;
        
        public GameObject EmptyPrefab;
        public GameObject ProgressPrefab;
        public GameObject UnlockedThemePrefab;
        public GameObject LockedThemePrefab;

        void Awake()
        {
            Instantiate(EmptyPrefab, ThemeContainer.transform);
            Instantiate(ProgressPrefab, ThemeContainer.transform);

            foreach (var levelSet in SaveLoadManager.LevelSets)
            {
                // Locked and unlocked sets use different prefabs, but both get the same click
                // listener.
                var go = Instantiate(levelSet.IsUnlocked ? UnlockedThemePrefab : LockedThemePrefab, ThemeContainer.transform);

                var item = go.GetComponent<ThemeItem>();
                var button = go.GetComponent<Button>();

                item.Init(levelSet);

                button.onClick.AddListener(LevelSetSelected);
            }

            Instantiate(EmptyPrefab, ThemeContainer.transform);
        }

        void LevelSetSelected()
        {
            // The clicked card is found through the EventSystem's selected object rather than a
            // captured variable, so each prefab's root must carry both a Button and a ThemeItem.
            var item = EventSystem.current.currentSelectedGameObject.GetComponent<ThemeItem>();

            if (!item.LevelSet.IsUnlocked)
            {
                return;
            }

            App.Instance.Sound.Play(SoundManager.SoundType.MENU_OPTION);

            App.Instance.CurrentLevelSet = item.LevelSet;
            App.Instance.LoadScene("LevelSelection");
        }
    }
}
