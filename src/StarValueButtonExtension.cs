/*
 * A button handler that changes the point reward of one star type in steps of ten and shows the
 * current reward. The static UpdateUI delegate lets other code refresh the text of every live
 * instance at once.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Scrpts.Game_Level;
using Scrpts.UI;

namespace Scrpts
{
    public class StarValueButtonExtension : MonoBehaviour
    {
        [SerializeField] private GameOptions options;
        [SerializeField] private StarType starType;

        [SerializeField] private TMP_Text pointsText;

        public static Action UpdateUI;

        private void Awake()
        {
            UpdateUI += ShowPointsValue;
        }

        private void OnDestroy()
        {
            UpdateUI -= ShowPointsValue;
        }

        /// <summary>
        /// The step is ten per unit of direction: 1 adds 10 and -1 takes 10 away.
        /// </summary>
        public void ChangeStarValue(int direction)
        {
            int value = 10 * direction;
            options.ChangeStarValue(starType, value);
            Debug.Log($"change value ({value})");

            ShowPointsValue();
        }

        /// <summary>
        /// The first display waits for four end-of-frame points, so until then the text keeps its
        /// scene value.
        /// </summary>
        private System.Collections.IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            ShowPointsValue();
        }

        private void ShowPointsValue()
        {
            Debug.Log($"points value: {GameLevel.GetStarPointsReward(starType)}");

            pointsText.text = $"value: {GameLevel.GetStarPointsReward(starType)}";
        }
    }
}
