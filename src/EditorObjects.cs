/*
 * Fills the grid's panels with one spawner object per configured prefab once the grid has been
 * built. Awake takes the grid controller from the same GameObject. The Start coroutine then waits
 * for the rows, walks the whole container hierarchy, collects its panels in hierarchy order and
 * places prefab i under panel i, marking each one as a spawner that can't be edited.
 */
using Scrpts.Game_Level;
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scrpts
{
    [System.Serializable]
    public class SpawnObject
    {
        public GameObject Prefab;
    }

    public class EditorObjects : MonoBehaviour
    {
        [SerializeField] private SpawnObject[] ObjectsToSpawn;
        private GameGridControler gridControler;

        private void Awake()
        {
            gridControler = GetComponent<GameGridControler>();
        }

        private IEnumerator Start()
        {
            // Rows are created by the grid controller during Update, so this waits until the
            // container holds at least as many children as there are rows before it searches for
            // panels.
            yield return new WaitUntil(()=> gridControler.GridContainer.childCount >= gridControler.GridSize.y);

            List<Transform> childs = GetChildObjects(gridControler.GridContainer.transform);
            PanelUIExtension[] panels = GetAllPanels(childs);

            for (int i = 0; i < ObjectsToSpawn.Length; i++)
            {
                // Nothing spawns unless there are at least as many panels as prefabs, and i must
                // also stay below columns times rows; a 3 by 2 grid, for example, places at most
                // 6.
                if (panels.Length >= ObjectsToSpawn.Length)
                {
                    if (i < gridControler.GridSize.x * gridControler.GridSize.y)
                    {
                        GameObject _object = Instantiate(ObjectsToSpawn[i].Prefab, panels[i].transform);
                        ObjectUIExtension objectUIExtension = _object.GetComponent<ObjectUIExtension>();
                        objectUIExtension.type = Type.EditorSpawner;
                        objectUIExtension.EditableObject = false;
                    }
                }
            }
        }

        private PanelUIExtension[] GetAllPanels(List<Transform> childs)
        {
            List<PanelUIExtension> result = new List<PanelUIExtension>();

            foreach (Transform child in childs)
            {
                if (child.TryGetComponent<PanelUIExtension>(out PanelUIExtension panel))
                {
                    result.Add(panel);
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Depth-first, each child before its own descendants: rows R0 (cells A, B) and R1 (cell C)
        /// give R0, A, B, R1, C.
        /// </summary>
        private List<Transform> GetChildObjects(Transform root)
        {
            List<Transform> result = new List<Transform>();

            for (int i = 0; i < root.childCount; i++)
            {
                result.Add(root.GetChild(i));
                result.AddRange(GetChildObjects(root.GetChild(i)));
            }

            return result;
        }
    }
}
