/*
 * Moves a UI item between slot panels by pointer. On press it remembers the parent and lifts the
 * item under the canvas; for shop and spawner items it first leaves a fresh copy in the slot,
 * flags the carried one IsClone and charges 10 points in build index 1. While dragging it follows
 * the mouse and picks a target PanelUIExtension by distance, storing the panel in TargetPanel and
 * its row kind in ActuallyRowType. On release it drops into that target or back to lastParent, so
 * release depends on the state that press and drag left.
 */
using Scrpts.Game_Level;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Scrpts.UI.Drag___Drop_System
{ 
    public abstract class ObjectUIExtensionBase : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public Type type;
        public Type ActuallyRowType;
        public bool EditableObject;
        public bool IsClone;
        [SerializeField] private Transform TargetPanel;
        [SerializeField] private Transform canvas;

        private PanelUIExtension[] panelsUI;

        private Transform lastParent;
        private RectTransform _rectTransform;
        private Image _image;
        public virtual void Awake()
        {
            _rectTransform = transform.GetComponent<RectTransform>();
            _image = transform.GetComponent<Image>();
            // Panels are collected only once here, so panels created later are never drop targets.
            panelsUI = FindObjectsOfType<PanelUIExtension>();
            canvas = GameObject.FindGameObjectWithTag("Canvas").transform;
        }
        public virtual void Start()
        {
            ActuallyRowType = Type.None;
        }
        public virtual void OnPointerDown(PointerEventData eventData = null)
        {
            // Set first, so an item whose purchase is refused goes back to its own slot.
            lastParent = transform.parent;
            if (type == Type.Shop || type == Type.EditorSpawner)
                if (eventData != null)
                {
                    // For this check build index 1 is the play scene; in any other scene copies
                    // are free.
                    bool isEditorMode = SceneManager.GetActiveScene().buildIndex != 1;
                    // With a balance of 9 the purchase is refused, the message is shown and the
                    // method returns before raycasts are turned off or the item is lifted.
                    if (isEditorMode || GameLevel.GetPointsBalance.Invoke(0) >= 10)
                    {
                        if (!isEditorMode)
                            GameLevel.ChangePointsBalance.Invoke(-10, 0);
                        
                        
                        // The copy keeps the slot stocked; this object, now flagged IsClone, is
                        // the one carried.
                        Instantiate(gameObject, transform.position, transform.rotation, transform.parent);
                        IsClone = true;
                    }
                    else
                    {
                        MessageHandler.ShowMessage.Invoke("Nie Masz Wystarczająco Pieniędzy");
                        return;
                    }
                }
            
            // Turned off so the carried image no longer catches pointer events, and turned back on
            // at release.
            _image.raycastTarget = false;
            transform.SetParent(canvas);
        }
        public virtual void OnDrag(PointerEventData eventData = null)
        {
            Vector2 mousePosition = Input.mousePosition;
            if (eventData != null)
            {
                // Editable items always follow the mouse; non-editable ones follow it only outside
                // build index 1.
                if (!EditableObject && SceneManager.GetActiveScene().buildIndex != 1 || EditableObject)
                {
                    // Shop and spawner items move only once a permitted copy has flagged them
                    // IsClone.
                    if ((type == Type.Shop && IsClone) || (type == Type.EditorSpawner && IsClone) || (type != Type.Shop && type != Type.EditorSpawner))
                    {
                        transform.position = mousePosition;
                    } 
                }
            }
            Vector3 pos = _rectTransform.transform.position;
            // Only panels nearer to the item than the screen origin are candidates; an item at
            // (300, 400) uses 500 as the limit.
            float maxDistance = Mathf.Sqrt(Mathf.Pow(pos.x, 2) + Mathf.Pow(pos.y, 2));
            System.Collections.Generic.List<PanelUIExtension> closestPanels= new System.Collections.Generic.List<PanelUIExtension>();
            
            foreach (PanelUIExtension panel in panelsUI)
            {
                float distance = Vector2.Distance(pos, panel.transform.position);
                if (distance < maxDistance)
                    closestPanels.Add(panel);
            }

            if (closestPanels.Count > 0)
            {
                PanelUIExtension cachedPanel = closestPanels[0];
                // A later candidate replaces the current pick only if it is closer and has no
                // children.
                foreach (PanelUIExtension panel in closestPanels)
                {
                    if (Vector2.Distance(pos, panel.transform.position) < Vector2.Distance(pos, cachedPanel.transform.position) && panel.transform.childCount == 0)
                    {
                        cachedPanel = panel;
                    }
                }
                TargetPanel = cachedPanel.transform;
                // Over a slot that refuses it, a copy is given back (None, so it is not stored) and
                // any other object goes back to the row it came from.
                ActuallyRowType = cachedPanel.CanDropObject(type) ? cachedPanel.GetType() : IsClone ? Type.None : type;
            }
            else
            {
                // With no panel in range the item counts as still being in its own row.
                TargetPanel = null;
                ActuallyRowType = type;
            }
        }
        public virtual void OnPointerUp(PointerEventData eventData = null)
        {
            Transform parent = TargetPanel == null ? lastParent : TargetPanel;
            
            if (TargetPanel != null)
            {
                PanelUIExtension cachedPanel=TargetPanel.GetComponent<PanelUIExtension>();
                // A slot that refuses the item's type sends it back to where it was picked up.
                if (!cachedPanel.CanDropObject(type))
                    parent = lastParent;
                // A copy refused by a shop or spawner slot takes that slot's type, so it is given
                // back below; any other refused object keeps its own type.
                if (parent == TargetPanel || IsClone)
                    type = cachedPanel.GetType();
            }
            
            // A carried copy that ends up back at its start with a shop or spawner type is
            // destroyed, and in build index 1 the 10 points charged at press are refunded.
            if (parent == lastParent)
            {
                if ((type == Type.Shop || type == Type.EditorSpawner))
                {
                    if (IsClone)
                    {
                        if (SceneManager.GetActiveScene().buildIndex == 1)
                            GameLevel.ChangePointsBalance.Invoke(10, 0);
                        Destroy(gameObject);
                    }
                }
            }
            
            transform.SetParent(parent);
            transform.position = parent.position;
            _image.raycastTarget = true;
        }
    }
}
