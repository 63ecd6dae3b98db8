using System.Collections.Generic;
using UnityEngine;

namespace Scrpts
{
    public class GamePanels : MonoBehaviour
    {
        [Space(10)]
        [SerializeField] private GameObject SystemPanelRoot;
        [SerializeField] private GameObject RendererPanelRoot;
        [SerializeField] private List<GameObject> SystemPanels = new List<GameObject>();
        [SerializeField] private List<GameObject> RendererPanels = new List<GameObject>();

        [Space(20)]
        [SerializeField] private int index;
        private void Awake()
        {
            if (SystemPanelRoot == null)
            {
                Debug.LogException(new System.Exception($"System Panel Root is NUll ({gameObject.name})"));
            }
            else
            {
                // Panels are appended after any list items set in the Inspector, so each list
                // should start empty to keep index aligned with the children.
                for (int i = 0; i < SystemPanelRoot.transform.childCount; i++)
                {
                    SystemPanels.Add(SystemPanelRoot.transform.GetChild(i).gameObject);
                }
            }

            if (RendererPanelRoot == null)
            {
                Debug.LogException(new System.Exception($"Renderer Panel Root is NUll ({gameObject.name})"));
            }
            else
            {
                for (int i = 0; i < RendererPanelRoot.transform.childCount; i++)
                {
                    RendererPanels.Add(RendererPanelRoot.transform.GetChild(i).gameObject);
                }
            }

            index = 0;
        }

        private void Start()
        {
            // With index already 0, the direction is the page of 25 levels that holds the last
            // level, so that page shows, builds its buttons and can select it; the rest are hidden.
            ChangePanel(Game_Level.Player.Instance.Data.LastLevel / 25);
        }

        public void ChangePanel(int direction)
        {
            // RendererPanels must have at least as many entries as SystemPanels, or the loop below
            // goes out of range.
            int totalCount = SystemPanels.Count;

            // Determine the new index
            if (index + direction >= totalCount)
            {
                index = 0; // Loop to the first item
            }
            else if (index + direction < 0)
            {
                index = totalCount - 1; // Loop to the last item
            }
            else
            {
                index += direction;
            }

            // Deactivate all panels and activate the current one
            for (int i = 0; i < totalCount; i++)
            {
                RendererPanels[i].SetActive(i == index);
                SystemPanels[i].SetActive(i == index);
            }
        }
    }
}
