namespace Assets.Scripts.Game
{
    /// <summary>
    /// What the timer, clouds, word entry and HUDs need of the level that runs them: a normal level
    /// or the tutorial.
    /// </summary>
    public interface ILevel
    {
        LevelData LevelData { get; }
        LevelSet LevelSet { get; }
        Timer Timer { get; }
        bool IsLevelFinished { get; }
        bool ShouldSpeedUpIfInvisible { get; }

        void TimerFinished();
        bool WordCloudSelected(WordCloud wordCloud);
        void WordCloudSolved(Word word);
        void WordCloudUnsolved(Word word);
        void NewWordCloudInSpeller();
    }
}
