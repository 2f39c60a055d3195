/*
 * Asset holding one LevelSet. These are loaded from the LevelSets resource folder for their Data.
 */
using UnityEngine;

namespace Assets.Scripts.Game
{
    [CreateAssetMenu(fileName = "level_set_", menuName = "Game/LevelSet")]
    public class LevelSetScriptableObject : ScriptableObject
    {
        public LevelSet Data;
    }
}
