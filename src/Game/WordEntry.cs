/*
 * Accepts a dragged word cloud when its touch bounds overlap this object's box collider, loads its
 * word into the speller and reports the outcome to the level. Update reports a correct word as
 * solved, and FinishCurrentWord reports an unfinished one as unsolved; both then call Die on the
 * speller.
 */
using UnityEngine;

namespace Assets.Scripts.Game
{
    //Knows when a WordCloud was dropped in it and sends it to the level
    public class WordEntry : MonoBehaviour
    {
        public WordSpeller Speller;
        public WordCloudSpawnBounds SpawnBounds;
        [HideInInspector]
        public ILevel Level;

        BoxCollider2D boxCollider;
        public bool IsInSpellMode { get => !Speller.IsEmpty; }


        // Awakes is called when the script instance is being loaded
        void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }

        private void Update()
        {
            if (Speller.IsEmpty)
                return;
            // Solved words are found by polling every frame, not by a callback from the speller.
            if (Speller.CurrentWord.IsCorrect)
            {
                Level.WordCloudSolved(Speller.CurrentWord);
                Speller.Die(true);
            }
        }

        public void FinishCurrentWord()
        {
            // Correct words are skipped because Update reports those as solved.
            if (Speller.IsEmpty || Speller.CurrentWord.IsCorrect)
                return;
            Level.WordCloudUnsolved(Speller.CurrentWord);
            Speller.Die(false);
        }


        public void UseHint()
        {
            Speller.UseHint();
        }


        public void SelectWordCloud(WordCloud wordCloud)
        {
            Speller.Init(wordCloud.Word);
            wordCloud.Word.State = Word.WordState.BEING_GUESSED;
            if (wordCloud != null)
                Destroy(wordCloud.gameObject);
            Level.NewWordCloudInSpeller();
            // Each selection restarts the timer at the level set's full solve time.
            Level.Timer.Seconds = Level.LevelSet.SecondsToSolve;
            Level.Timer.SetState(Timer.TimerState.SPELLING);
        }

        public bool WordCloudDropped(WordCloud wordCloud)
        {
            // Returns false on a miss, so the caller decides what happens to the cloud.
            if (!boxCollider.bounds.Intersects(wordCloud.TouchCollider.bounds))
                return false;
            SelectWordCloud(wordCloud);
            App.Instance.Sound.Play(SoundManager.SoundType.TILE_DOWN);
            return true;
        }
    }
}
