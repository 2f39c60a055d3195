/*
 * Drifts a cluster of letter tiles sideways and lets a touch on it pick its word. On the first
 * Update it builds the cluster. The first letter sits on a centre tile that carries the
 * Rigidbody2D and touch collider, and the other letters orbit it as its children, so they travel
 * with it. Each frame sets the centre's horizontal velocity, speeds up clusters that are off
 * screen when the level asks for it, and passes touches to Level.WordCloudSelected.
 */
using System.Collections.Generic;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class WordCloud : MonoBehaviour
    {
        public GameObject CentreTilePrefab;
        public GameObject OuterTilePrefab;
        [HideInInspector]
        public Word Word;
        [HideInInspector]
        public ILevel Level;
        public float MinSpeed;
        public float MaxSpeed;
        [HideInInspector]
        public Rigidbody2D Body;
        [HideInInspector]
        public Collider2D TouchCollider;
        [HideInInspector]
        public GameObject CentreInstance;

        private Camera cam;
        private bool isInitialised;
        private List<GameObject> outerInstances = new List<GameObject>();
        private float speed;

        void Awake()
        {
            cam = Camera.main;
            // Each cloud gets its own fixed speed, drawn once.
            speed = Random.Range(MinSpeed, MaxSpeed);
        }

        void Update()
        {
            if (!isInitialised)
            {
                // Word and Level must be assigned before the first Update, because Init reads Word
                // and the rest of Update reads Level.
                Init();
            }

            var moveSpeed = speed;
            if (Level.ShouldSpeedUpIfInvisible)
            {
                Vector3 viewportPosition = cam.WorldToViewportPoint(Body.position);
                if (viewportPosition.x < 0 || viewportPosition.x > 1 || viewportPosition.y < 0 || viewportPosition.y > 1)
                {
                    // Off screen means a viewport coordinate outside 0–1 on either axis.
                    moveSpeed = 20;
                }
            }
            Body.velocity = new Vector2(moveSpeed, 0);

            // The touch test and selection run only while the level is unfinished, and the sound
            // plays only when the level accepts the selection.
            if (!Level.IsLevelFinished && TouchUtils.WasTouchPressedOn(TouchCollider) && Level.WordCloudSelected(this))
            {
                App.Instance.Sound.Play(SoundManager.SoundType.TILE_UP);
            }
        }

        private void Init()
        {
            int letterCount = Word.Correct.Length;
            float angleOffset = Random.Range(0, Mathf.PI * 2);
            for (int i = 0; i < letterCount; i++)
            {
                // Outer tiles are spread evenly over a full circle. With five letters the step is
                // 2π/4, so indices 1–4 land 90° apart from a random start. The centre tile's angle
                // has no effect because its distance is 0.
                float angle = (Mathf.PI * 2) / (letterCount - 1) * i + angleOffset;
                bool isCentre = i == 0;
                float distance = isCentre ? 0 : Random.Range(0.9f, 1.1f);
                Vector2 position = new Vector2(
                    transform.position.x + Mathf.Cos(angle) * distance,
                    transform.position.y + Mathf.Sin(angle) * distance
                );
                // The centre must be created first, at index 0, because every outer tile is
                // parented to CentreInstance.
                var newNode = Instantiate(isCentre ? CentreTilePrefab : OuterTilePrefab, position, Quaternion.identity, isCentre ? transform : CentreInstance.transform);
                var tile = newNode.GetComponent<Tile>();
                tile.Word = Word;
                tile.Index = i;

                if (isCentre)
                {
                    CentreInstance = newNode;
                    Body = CentreInstance.GetComponent<Rigidbody2D>();
                    TouchCollider = CentreInstance.GetComponent<CircleCollider2D>();
                }
                else
                {
                    outerInstances.Add(newNode);
                }
            }
            isInitialised = true;
        }
    }
}
