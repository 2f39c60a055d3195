/*
 * Shows how much of the current level is complete. A progress bar is set once at Start and updated
 * only when Level reports a solved word, while the words-left label is rewritten every frame from
 * the level set's counts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class CompletionMeter : MonoBehaviour
    {
        private const string TO_WIN_FORMAT = "{0} LEFT";

        public ProgressBar Success;
        public Text CountToWinText;
        public ILevel Level;

        void Start()
        {
            // The level is located by its "Level" tag here, so Update and WordSolved depend on
            // Start having run first.
            Level = GameObject.FindWithTag("Level").GetComponent<ILevel>();
            Success.Init(Level.LevelSet.GetLevelProgress(Level.LevelData));
        }

        // Update is called once per frame
        void Update()
        {
            // For example, 8 words with 3 solved shows "5 LEFT".
            CountToWinText.text = string.Format(TO_WIN_FORMAT,
                Level.LevelSet.GetCorrectWordsNeededNow(Level.LevelData));
        }

        public void WordSolved()
        {
            Success.SetProgress(Level.LevelSet.GetLevelProgress(Level.LevelData));
        }
    }
}
