/*
 * Keeps a label showing values from GameLevel for indices 0 and 1. Start waits three end-of-frame
 * points, then launches a loop that rewrites the label every second frame.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Scrpts.Game_Level
{
    public class GamePointsUI : MonoBehaviour
    {
        [Header("UI Properties")]
        [SerializeField] TMP_Text pointsText;

        [Header("Properties")]
        [SerializeField] GameLevel gameLevel;


        private IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            StartCoroutine(OnUpdateText());
        }

        private IEnumerator OnUpdateText()
        {
            // The loop never exits by itself and ends only when the coroutine is stopped, such as
            // when the object is disabled or destroyed.
            while (true)
            {
                pointsText.text = 
                    string.Format("points: {0} \n required: {1}", 
                    GameLevel.GetPointsBalance(0),
                    GameLevel.GetPointsRequiredToUnlock(1));

                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
