/*
 * Announces itself with its index once the frame ends, so the matching LevelButtonRenderer can
 * link to it. It passes a chosen zero-based level index to GameLevel.UpdateLevel.
 */
using Scrpts.Game_Level;
using System.Collections;
using UnityEngine;

namespace Scrpts.UI
{
    public class LevelButtonSystem : MonoBehaviour
    {
        public delegate void InitRenderer(int index, LevelButtonSystem system);
        public static InitRenderer OnInitRenderer;

        public void Init(int index)
        {
            StartCoroutine(InitSystem(index));
        }

        private IEnumerator InitSystem(int index)
        {
            yield return new WaitForEndOfFrame();
            OnInitRenderer?.Invoke(index, this);
        }

        public void ShowIndex(int index)
        {
            Debug.Log($"System said: indexID: {index}, index: {index + 1}");
            GameLevel.UpdateLevel(index);
        }
    }
}
