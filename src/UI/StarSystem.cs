/*
 * Tracks a star item on the board. Like the mirror, it reports slot saves and removals and raises
 * delayed drop and pick-up events, but it reads its placement flags from the ObjectUIExtension on
 * StarRenderer's GameObject. OnHitStar and OnStopHitStar take a laser colour; when the colour
 * matches the star's type, the star is captured or released, and FixedUpdate shows this by hiding
 * the parent Image and spinning the star. In build index 1 each capture or release also adds or
 * subtracts the type's point reward through GameLevel and refreshes the level buttons.
 */
using System;
using Scrpts.Game_Level;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Scrpts.UI
{
    public class StarSystem : MonoBehaviour
    {
        public Action<Color> OnHitStar;
        public Action<Color> OnStopHitStar;
        public Action OnPickUp;
        public Action OnDropDown;
        public Action<Vector2> UpdatePosition;

        public StarRenderer StarRenderer;
        public StarType Type;
        
        /// <summary>
        /// Set by a matching hit and cleared by a matching stop or by pick-up.
        /// </summary>
        [SerializeField] private bool IsCaptured;
        private bool IsOnGrid;
        private bool IsOnInventory;
        private bool IsOnShop;
        [SerializeField] private Vector2Int LastPosition;

        /// <summary>
        /// Same argument layout as the mirror's SaveData, with the star type in place of the mirror
        /// type.
        /// </summary>
        public static event Action<Vector2Int, Vector3, Vector3, StarType, bool, bool, bool, bool> SaveData;
        public static event Action<Vector2Int, bool, bool, bool> RemoveData;
        
        public static event Action<ObjectUIExtension> OnPickUpStar; 
        public static event Action OnDropDownStar;

        public static void OnDropDownStar_Invoke() => OnDropDownStar?.Invoke();
        private void Awake()
        {
            UpdatePosition += OnUpdatePosition;
            OnPickUp += PickUpHandler;
            OnPickUp += RemoveStarData;
            OnDropDown += DropDownHandler;
            // Saving runs before OnDropDownStar listeners, because that event waits for the end of
            // the frame and a fixed step.
            OnDropDown += SaveStarData;
            OnStopHitStar += OnStopHitStarHandler;
            OnHitStar += OnHitStarHandler;
        }
        private void OnDestroy()
        {
            // OnStopHitStar stays, so a laser that lit this star takes its reward back after it
            // is gone.
            OnHitStar -= OnHitStarHandler;
            OnDropDown -= SaveStarData;
            OnDropDown -= DropDownHandler;
            OnPickUp -= RemoveStarData;
            OnPickUp -= PickUpHandler;
            UpdatePosition -= OnUpdatePosition;
        }
        private void Update()
        {
            // Unlike the mirror, the flags come from StarRenderer's own GameObject, not from the
            // parent.
            IsOnGrid = StarRenderer.TryGetComponent<ObjectUIExtension>(out ObjectUIExtension gridExtension) && gridExtension.ActuallyRowType == Scrpts.UI.Drag___Drop_System.Type.GameGrid;
            IsOnInventory = StarRenderer.TryGetComponent<ObjectUIExtension>(out ObjectUIExtension inventoryExtension) && inventoryExtension.ActuallyRowType == Scrpts.UI.Drag___Drop_System.Type.Backpack;
            IsOnShop = StarRenderer.TryGetComponent<ObjectUIExtension>(out ObjectUIExtension shopExtension) && shopExtension.ActuallyRowType == Scrpts.UI.Drag___Drop_System.Type.Shop;
        }
        private void FixedUpdate()
        {
            Color cachedColor = transform.parent.GetComponent<Image>().color;
            // Alpha 0 while captured hides the parent's Image, and alpha 1 shows it again.
            cachedColor.a = IsCaptured ? 0 : 1;
            transform.parent.GetComponent<Image>().color = cachedColor;
            
            // Degrees per second; in FixedUpdate Time.deltaTime is the fixed step, so at 0.02 s
            // each call adds 1 degree. A released star snaps back to 0 on z.
            float rotationSpeed = 50f;
            if (IsCaptured)
                transform.eulerAngles = transform.eulerAngles + new Vector3(0, 0, Time.deltaTime*rotationSpeed);
            else
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        }
        private void OnUpdatePosition(Vector2 position) => transform.position = position;
        private void DropDownHandler() => StartCoroutine(OnDropDownStarDelayed());
        private System.Collections.IEnumerator OnDropDownStarDelayed()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();
            OnDropDownStar?.Invoke();
        }
        private void PickUpHandler()
        {
            // Clearing here gives no points back; only a matching OnStopHitStar subtracts the
            // reward.
            IsCaptured = false;
            OnPickUpStar?.Invoke(transform.parent.GetComponent<ObjectUIExtension>());
        }
        private void OnHitStarHandler(Color laserColor)
        {
            // A laser of another colour neither captures the star nor pays out.
            if (!IsMachingColors(Type, laserColor))
                return;
            IsCaptured = true;
            
            // Outside build index 1 only the capture state changes.
            if (SceneManager.GetActiveScene().buildIndex != 1)
                return;

            Debug.Log("On Hit Star");
            // The reward for this star type is passed to GameLevel.OnHitStar.
            GameLevel.OnHitStar.Invoke(GameLevel.GetStarPointsReward.Invoke(Type));
            LevelButtonRenderer.OnSelectButton_Invoke();
        }
        private void OnStopHitStarHandler(Color laserColor)
        {
            if (!IsMachingColors(Type, laserColor))
                return;
            IsCaptured = false;
            
            if (SceneManager.GetActiveScene().buildIndex != 1)
                return;
            
            Debug.Log("On Hit Star");
            // The same call with the reward negated, so a reward of 5 becomes -5.
            GameLevel.OnHitStar.Invoke(-GameLevel.GetStarPointsReward.Invoke(Type));
            LevelButtonRenderer.OnSelectButton_Invoke();
        }
        private void SaveStarData()
        {
            if (IsOnGrid || IsOnInventory || IsOnShop)
            {
                Transform parent = transform.parent;
                Transform parentOfParent = parent.parent;
                // A parent's parent at sibling index 2, under a transform at index 4, gives (2,
                // 4).
                Vector2Int position = new Vector2Int(parentOfParent.GetSiblingIndex(), parentOfParent.parent.GetSiblingIndex());
                Vector3 cachedPosition = parent.position;
                Vector3 cachedRotation = parent.rotation.eulerAngles;
                bool cachedEditableMode = parent.GetComponent<ObjectUIExtension>().EditableObject;
                SaveData?.Invoke(position, cachedPosition, cachedRotation, Type, cachedEditableMode, IsOnGrid, IsOnInventory, IsOnShop);
                LastPosition = position;
            }
        }
        private void RemoveStarData()
        {
            if (IsOnGrid || IsOnInventory || IsOnShop)
            {
                // Reports the slot from the last save, using flags read before this pick-up.
                RemoveData?.Invoke(LastPosition, IsOnGrid, IsOnInventory, IsOnShop);
            }
        }
        /// <summary>
        /// Exact Color equality, so a laser colour off by any channel never matches. None and
        /// Rainbow match every colour.
        /// </summary>
        private static bool IsMachingColors(StarType starType, Color laserColor)
        {
            if (starType == StarType.None || starType == StarType.Rainbow)
                return true;
            if (starType == StarType.Red)
                return laserColor == Color.red;
            if (starType == StarType.Yellow)
                return laserColor == Color.yellow;
            if (starType == StarType.Blue)
                return laserColor == Color.blue;
            if (starType == StarType.White)
                return laserColor == Color.white;
            if (starType == StarType.Turqoise)
                return laserColor == Color.cyan;
            if (starType == StarType.Pink)
                return laserColor == Color.magenta;
            // Light_green needs exactly Color.green; any other type returns false.
            return starType == StarType.Light_green && laserColor == Color.green;
        }
    }
}
