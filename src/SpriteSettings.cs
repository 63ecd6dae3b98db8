/*
 * Keeps one persistent picker for four sprite categories: game fields, game background, menu
 * background and grid background. For each sprite in baseImagesData it spawns a clickable tile
 * into that category's container, and a click stores the tile's index in actualImagesData and
 * highlights that tile alone. A coroutine raises one static event per category every second with
 * the sprite at the stored index, and it restarts on every scene load so new listeners get the
 * choice. UpdateUI replays the stored choices by clicking tiles, so the tiles must exist first;
 * this holds because tile spawning finishes before its first yield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts
{
    public class SpriteSettings : MonoBehaviour
    {
        public static SpriteSettings Instance;
        /// <summary>
        /// Each event is raised once a second with its category's selected sprite, so a listener
        /// added mid-interval gets it within a second.
        /// </summary>
        public static event Action<Sprite> OnLoadGameFields;
        public static event Action<Sprite> OnLoadGameBackground;
        public static event Action<Sprite> OnLoadMenuBackground;
        public static event Action<Sprite> OnLoadGameGridBackground;

        /// <summary>
        /// The tile's root needs a Button and an Image that serves as the selection highlight, and
        /// its child 1 needs an Image that shows the sprite.
        /// </summary>
        [SerializeField] private GameObject buttonTilePrefab;

        [Space(8)]
        [SerializeField] private RectTransform gameFieldsTileContainer;
        [SerializeField] private RectTransform gameBackgroundTileContainer;
        [SerializeField] private RectTransform menuBackgroundTileContainer;
        [SerializeField] private RectTransform gameGridBackgroundTileContainer;

        [Space(18)]
        [SerializeField] private AllImagesData baseImagesData;

        /// <summary>
        /// Holds the four selected indices. Each must fall within its category's array in
        /// baseImagesData, or UpdateUI and UpdateImages throw.
        /// </summary>
        [Space(18)]
        [SerializeField] private ImagesData actualImagesData;

        private void Awake()
        {
            // A second copy arriving with a newly loaded scene removes itself, so only the first
            // instance owns the scene-load subscription; it spawns its tiles in this scene's
            // containers, as the old ones went with their scene.
            if (SpriteSettings.Instance != null)
            {
                SpriteSettings.Instance.gameFieldsTileContainer = gameFieldsTileContainer;
                SpriteSettings.Instance.gameBackgroundTileContainer = gameBackgroundTileContainer;
                SpriteSettings.Instance.menuBackgroundTileContainer = menuBackgroundTileContainer;
                SpriteSettings.Instance.gameGridBackgroundTileContainer = gameGridBackgroundTileContainer;
                // StartCoroutine runs SpawnButtonsTiles up to its first yield at once, so the new
                // tiles exist when UpdateUI clicks them on the next line.
                SpriteSettings.Instance.StartCoroutine(SpriteSettings.Instance.SpawnButtonsTiles());
                SpriteSettings.Instance.UpdateUI();
                Destroy(gameObject); 

                return;
            }

            SpriteSettings.Instance = this;

            // Keeping the object across scene loads keeps the broadcast loop and the sceneLoaded
            // handler alive.
            DontDestroyOnLoad(gameObject);

            StartCoroutine(SpawnButtonsTiles());
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += StartUpdatingImages;
        }

        private void Start()
        {
            // Clicking the stored tiles applies the saved highlight to the tiles Awake made.
            UpdateUI();

            StartUpdatingImages();
        }

        private void OnDestroy()
        {
            // When a duplicate is destroyed, the surviving instance's handler and coroutines are
            // left alone.
            if (SpriteSettings.Instance.gameObject == gameObject)
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= StartUpdatingImages;

                StopAllCoroutines();
            }
        }

        /// <summary>
        /// Sends each stored index through its tile's click handler, which writes the same index
        /// back and highlights it. Child i of a container is the tile for sprite i only while the
        /// container holds nothing but the spawned tiles.
        /// </summary>
        private void UpdateUI()
        {
            gameFieldsTileContainer.transform.GetChild(actualImagesData.GameFieldSpriteIndex).GetComponent<Button>().onClick.Invoke();
            gameBackgroundTileContainer.transform.GetChild(actualImagesData.GameBackgroundSpriteIndex).GetComponent<Button>().onClick.Invoke();
            menuBackgroundTileContainer.transform.GetChild(actualImagesData.MenuBackgroundSpriteIndex).GetComponent<Button>().onClick.Invoke();
            gameGridBackgroundTileContainer.transform.GetChild(actualImagesData.GameGridBackgroundSpriteIndex).GetComponent<Button>().onClick.Invoke();
        }

        private void StartUpdatingImages(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            StartUpdatingImages();
        }

        /// <summary>
        /// Stopping first keeps a single broadcast loop running, however often Start and scene
        /// loads call this. A tile-spawning coroutine caught here loses only its final wait.
        /// </summary>
        private void StartUpdatingImages()
        {
            StopAllCoroutines();
            StartCoroutine(UpdateImages());
        }

        private IEnumerator UpdateImages()
        {
            // The events fire as soon as the loop starts, then once a second after that. Null
            // delegates are skipped.
            while (true)
            {
                OnLoadGameFields?.Invoke(baseImagesData.GameFieldSprites[actualImagesData.GameFieldSpriteIndex]);
                OnLoadMenuBackground?.Invoke(baseImagesData.MenuBackgroundSprites[actualImagesData.MenuBackgroundSpriteIndex]);
                OnLoadGameBackground?.Invoke(baseImagesData.GameBackgroundSprites[actualImagesData.GameBackgroundSpriteIndex]);
                OnLoadGameGridBackground?.Invoke(baseImagesData.GameGridBackgroundSprites[actualImagesData.GameGridBackgroundSpriteIndex]);

                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Spawns one tile per sprite in array order, so a tile's sibling index equals its sprite
        /// index. All spawning happens before the single yield.
        /// </summary>
        private IEnumerator SpawnButtonsTiles()
        {
            for (int i = 0; i < baseImagesData.GameFieldSprites.Length; i++)
            {
                GameObject newTile = Instantiate(buttonTilePrefab, gameFieldsTileContainer);
                AddListener(newTile, i, ImageType.Fields);
                newTile.transform.GetChild(1).GetComponent<Image>().sprite = baseImagesData.GameFieldSprites[i];
            }

            for (int i = 0; i < baseImagesData.MenuBackgroundSprites.Length; i++)
            {
                GameObject newTile = Instantiate(buttonTilePrefab, menuBackgroundTileContainer);
                AddListener(newTile, i, ImageType.MenuBackground);
                newTile.transform.GetChild(1).GetComponent<Image>().sprite = baseImagesData.MenuBackgroundSprites[i];
            }

            for (int i = 0; i < baseImagesData.GameBackgroundSprites.Length; i++)
            {
                GameObject newTile = Instantiate(buttonTilePrefab, gameBackgroundTileContainer);
                AddListener(newTile, i, ImageType.GameBackground);
                newTile.transform.GetChild(1).GetComponent<Image>().sprite = baseImagesData.GameBackgroundSprites[i];
            }

            for (int i = 0; i < baseImagesData.GameGridBackgroundSprites.Length; i++)
            {
                GameObject newTile = Instantiate(buttonTilePrefab, gameGridBackgroundTileContainer);
                AddListener(newTile, i, ImageType.GameGridBackground);
                newTile.transform.GetChild(1).GetComponent<Image>().sprite = baseImagesData.GameGridBackgroundSprites[i];
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Passing i in as a parameter gives each lambda its own copy. If the lambdas captured the
        /// for loop variable directly, every tile would select the final count.
        /// </summary>
        private void AddListener(GameObject buttonObject, int index, ImageType type)
        {
            buttonObject.GetComponent<Button>().onClick.AddListener(() => Select(type, index));
        }

        private void Select(ImageType type, int index)
        {
            switch (type)
            {
                case ImageType.Fields:
                    actualImagesData.GameFieldSpriteIndex = index;
                    break;
                case ImageType.MenuBackground:
                    actualImagesData.MenuBackgroundSpriteIndex = index;
                    break;
                case ImageType.GameBackground:
                    actualImagesData.GameBackgroundSpriteIndex = index;
                    break;
                case ImageType.GameGridBackground:
                    actualImagesData.GameGridBackgroundSpriteIndex = index;
                    break;
            }

            UpdateSelectedTileUI(type, index);
        }

        /// <summary>
        /// Turns on the chosen tile's root Image and turns it off on the rest. With three tiles and
        /// index 1, tile 1 shows its highlight while tiles 0 and 2 do not. Any other type returns
        /// before touching a container.
        /// </summary>
        private void UpdateSelectedTileUI(ImageType type, int index)
        {
            Debug.Log($"Update UI");

            RectTransform containerRect = null;

            switch(type) {
                case ImageType.Fields:
                    containerRect = gameFieldsTileContainer;
                    break;
                case ImageType.MenuBackground:
                    containerRect = menuBackgroundTileContainer;
                    break;
                case ImageType.GameBackground:
                    containerRect = gameBackgroundTileContainer;
                    break;
                case ImageType.GameGridBackground:
                    containerRect = gameGridBackgroundTileContainer;
                    break;
                default:
                    return;
            }

            for (int i = 0; i < containerRect.childCount; i++)
            {
                containerRect.transform.GetChild(i).GetComponent<Image>().enabled = (i == index);
            }
        }
    }
}
