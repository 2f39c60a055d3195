/*
 * Maps each SoundType to its own inspector-assigned AudioSource and plays it, unless the player's
 * saved sound flag is off.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class SoundManager : MonoBehaviour
    {
        public enum SoundType
        {
            TILE_UP,
            TILE_DOWN,
            MENU_OPTION,
            CLOCK_TICK,
            HINT,
            SUCCESS,
            GAME_LOST,
            EXPLOSION
        }

        public AudioSource TileUp;
        public AudioSource TileDown;
        public AudioSource MenuOption;
        public AudioSource ClockTick;
        public AudioSource Hint;
        public AudioSource Success;
        public AudioSource GameLost;
        public AudioSource Explosion;

        public void Play(SoundType t)
        {
            // Reads PlayerInstance on every call, so the player record must exist before any sound
            // plays.
            if (!PlayerManager.PlayerInstance.IsSoundOn)
            {
                return;
            }

            switch (t)
            {
                case SoundType.TILE_UP:
                // The default label shares the TILE_UP branch, so a value outside the enum plays
                // the tile-up clip rather than nothing.
                default:
                    TileUp.Play();
                    break;
                case SoundType.TILE_DOWN:
                    TileDown.Play();
                    break;
                case SoundType.MENU_OPTION:
                    MenuOption.Play();
                    break;
                case SoundType.CLOCK_TICK:
                    ClockTick.Play();
                    break;
                case SoundType.HINT:
                    Hint.Play();
                    break;
                case SoundType.SUCCESS:
                    Success.Play();
                    break;
                case SoundType.GAME_LOST:
                    GameLost.Play();
                    break;
                case SoundType.EXPLOSION:
                    Explosion.Play();
                    break;
            }
        }
    }
}
