/*
 * Asset wrapper that lets one LevelData be created and edited as a project asset.
 */
using UnityEngine;

namespace Assets.Scripts.Game
{
    [CreateAssetMenu(fileName = "level_xxxxxx", menuName = "Game/LevelData")]
    public class LevelScriptableObject : ScriptableObject
    {
        public LevelData Data;
    }
}
