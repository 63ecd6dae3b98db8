using System;
using UnityEngine;

namespace Scrpts.UI.Drag___Drop_System
{
    /// <summary>
    /// A drop slot whose type decides which items it accepts.
    /// </summary>
    public class PanelUIExtension : MonoBehaviour
    {
        [SerializeField] private Type type;
        public Type GetType()
        {
            return type;
        }
        /// <summary>
        /// Spawner slots accept nothing and shop slots only EditorSpawner items; any other slot
        /// accepts None, Shop, Backpack, GameGrid and EditorSpawner items.
        /// </summary>
        public bool CanDropObject(Type objectType)
        {
            if (objectType == Type.None)
                return type != Type.Shop && type != Type.EditorSpawner;
            if (objectType == Type.Shop)
                return type != Type.Shop && type != Type.EditorSpawner;
            if (objectType == Type.Backpack || objectType == Type.GameGrid)
                return type != Type.Shop && type != Type.EditorSpawner;
            return objectType == Type.EditorSpawner && type != Type.EditorSpawner;
        }
    }
}
