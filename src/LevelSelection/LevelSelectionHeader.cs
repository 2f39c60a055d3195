/*
 * Shows a level set's theme name and its image, loaded from Resources by the set's FullImagePath,
 * and keeps the set it was given. Resources.Load returns null when nothing is at that path, which
 * leaves the image with no sprite.
 */
using Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.LevelSelection
{
    public class LevelSelectionHeader : MonoBehaviour
    {
        public Text ThemeText;
        public Image ThemeImage;
        [HideInInspector]
        public LevelSet LevelSet;

        public void Init(LevelSet levelSet)
        {
            LevelSet = levelSet;
            ThemeText.text = levelSet.Theme;
            ThemeImage.sprite = Resources.Load<Sprite>(levelSet.FullImagePath);
        }
    }
}
