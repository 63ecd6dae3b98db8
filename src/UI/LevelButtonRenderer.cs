/*
 * Draws one level button, numbered from its index, and colours it by state. Clicks go out on the
 * static SelectButton delegate to every button. Only the button whose index matches, and whose
 * level is open, passes the index to its LevelButtonSystem and raises OnSelectButton, which
 * recolours every button. Each renderer is paired with its system by index through
 * LevelButtonSystem.OnInitRenderer.
 */
using Scrpts.Game_Level;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scrpts.UI
{
    public class LevelButtonRenderer : MonoBehaviour
    {
        [SerializeField] private LevelButtonSystem system;

        [SerializeField] private TMP_Text buttonLevelTitleText;

        [HideInInspector] private readonly Color currentTextColor = Color.white;

        [HideInInspector] private readonly Color completedTextColor = Color.green;

        [HideInInspector] private readonly Color avaiableTextColor = Color.yellow;

        [HideInInspector] private readonly Color lockedTextColor = Color.red;

        [Header("Debug (Readonly)")]
        [SerializeField] private int indexID;

        public static event Action<int> OnSelectButton;
        public static Action<int> SelectButton;

        /// <summary>
        /// Recolours every button, with the player's last level as the current one.
        /// </summary>
        public static void OnSelectButton_Invoke()
        {
            OnSelectButton?.Invoke(Player.Instance.Data.LastLevel);
        }

        private void Awake()
        {
            buttonLevelTitleText.color = lockedTextColor;

            OnSelectButton += UpdateButton;
            SelectButton += Select;
            LevelButtonSystem.OnInitRenderer += RegisterSystem;
        }

        private void OnDestroy()
        {
            SelectButton -= Select;
            OnSelectButton -= UpdateButton;
            LevelButtonSystem.OnInitRenderer -= RegisterSystem;
        }

        /// <summary>
        /// Pairs only when indexID already matches, so Init must set the index before the system's
        /// end-of-frame broadcast.
        /// </summary>
        private void RegisterSystem(int index, LevelButtonSystem newSystem)
        {
            if (indexID == index)
            {
                system = newSystem;
            }
        }

        public void Init(int index)
        {
            indexID = index;

            int level = index + 1;

            // Index 4 shows "5". From index 999, which is level 1000, onward the title is "000".
            string leveTitle = level < 1000 ? $"{level}" : "000";

            buttonLevelTitleText.text = leveTitle;
            // A page's buttons are made when it is first shown, so each takes its colour at once.
            UpdateButton(Player.Instance.Data.LastLevel);
        }

        public void ShowIndex()
        {
            SelectButton.Invoke(indexID);
        }

        private void Select(int _indexID)
        {
            // Only the scene at build index 1 enforces unlocking; in any other scene every level
            // can be chosen.
            bool IsFreeSelection = SceneManager.GetActiveScene().buildIndex != 1;

            if (!Player.Instance.Data.UnlockedLevels.Contains(_indexID) && !IsFreeSelection)
            {
                return;
            }

            if (indexID != _indexID)
            {
                return;
            }

            system.ShowIndex(_indexID);
            OnSelectButton?.Invoke(_indexID);
        }

        /// <summary>
        /// The current level is white. In build index 1, the other buttons are green if completed,
        /// yellow if unlocked, and red otherwise. In any other scene, every other button is yellow.
        /// </summary>
        private void UpdateButton(int _indexID)
        {
            if (indexID == _indexID)
            {
                buttonLevelTitleText.color = currentTextColor;

                return;
            }

            buttonLevelTitleText.color = lockedTextColor;

            if (SceneManager.GetActiveScene().buildIndex != 1)
            {
                buttonLevelTitleText.color = avaiableTextColor;
                return;
            }

            if (Player.Instance.Data.CompletedLevels.Contains(indexID))
            {
                buttonLevelTitleText.color = completedTextColor;
                return;
            }

            if (Player.Instance.Data.UnlockedLevels.Contains(indexID))
            {
                buttonLevelTitleText.color = avaiableTextColor;
                return;
            }
        }
    }
}
