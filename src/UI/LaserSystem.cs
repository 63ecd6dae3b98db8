/*
 * Traces a laser from its origin along its rotation: it lights every star it passes, stops at
 * non-reflective objects and bounces off mirrors until its distance runs out. Each leg adds a
 * point to the LineRenderer and a coloured collider segment, and that colour blends in the
 * segments of other lasers the leg crosses. Dropping any laser, mirror or star rebuilds the beam,
 * and picking this laser up clears it. Drop and pickup also report the laser's slot, pose, colour
 * and location flags through SaveData and RemoveData.
 */
using Scrpts.UI.Drag___Drop_System;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Internal;

namespace Scrpts.UI
{
    public class LaserSystem : MonoBehaviour
    {
        /// <summary>
        /// Instance delegates that LaserRenderer calls. Awake fills them, and each runs its
        /// handlers in the order Awake subscribes them.
        /// </summary>
        public Action OnPickUp;
        public Action OnDropDown;
        public Action<Vector2> UpdatePosition;
        public Action UpdateLaser;

        /// <summary>
        /// Raised on drop with the slot key, the picker's position and rotation, the laser colour,
        /// the editable flag, and the grid, inventory and shop flags.
        /// </summary>
        public static event Action<Vector2Int, Vector3, Vector3, Color, bool, bool, bool, bool> SaveData;
        public static event Action<Vector2Int, bool, bool, bool> RemoveData;

        [SerializeField] private Vector3 StartPosition;
        [SerializeField] private float DegresDirection;
        [SerializeField] private List<Vector2> savedPoints;
        [SerializeField] private List<Vector2> savedSegmentPoints;
        /// <summary>
        /// Mirrors hit during the current trace, in order. The next leg skips the last one.
        /// </summary>
        [SerializeField] private List<MirrorSystem> mirrors = new List<MirrorSystem>();
        /// <summary>
        /// Stars lit during the current trace, one entry per hit, so each star is released as often
        /// as it was lit.
        /// </summary>
        [SerializeField] private List<StarSystem> stars = new List<StarSystem>();

        private LineRenderer lineRenderer;
        private List<LaserSegment> segments = new List<LaserSegment>();
        [SerializeField] private float laserDistance;
        [SerializeField] private bool IsOnGrid;
        [SerializeField] private bool IsOnInventory;
        [SerializeField] private bool IsOnShop;
        [SerializeField] private Vector2Int LastPosition;

        public static event Action<ObjectUIExtension> OnPickUpLaser;
        public static event Action OnDropDownLaser;

        public static void OnDropDownLaser_Invoke()
        {
            OnDropDownLaser?.Invoke();
        }

        private void Awake()
        {
            InitializeProperties();

            // UpdateLaser must hold UpdateLaserProcess before the lines below add it to other
            // delegates, because += copies the invocation list as it stands. Added earlier, it
            // would add nothing.
            UpdateLaser += UpdateLaserProcess;
            UpdatePosition += OnUpdatePosition;

            MirrorSystem.OnDropDownMirror += UpdateLaser;
            StarSystem.OnDropDownStar += UpdateLaser;
            OnDropDownLaser += UpdateLaser;

            // On pickup, the others are told first, then the beam is cleared and its saved entry
            // removed. On drop, the delayed broadcast is scheduled before this laser rebuilds and
            // saves.
            OnPickUp += PickUpHandler;
            OnPickUp += ClearLaser;

            OnDropDown += DropDownHandler;
            OnDropDown += UpdateLaser;
            
            OnPickUp += RemoveLaserData;
            OnDropDown += SaveLaserData;
        }

        private void OnDestroy()
        {
            // Removing UpdateLaser from the other delegates matches only while it still holds just
            // UpdateLaserProcess, so it is emptied last.
            OnPickUp -= RemoveLaserData;
            OnDropDown -= SaveLaserData;
            
            OnDropDown -= UpdateLaser;
            OnDropDown -= DropDownHandler;

            OnPickUp -= ClearLaser;
            OnPickUp -= PickUpHandler;

            OnDropDownLaser -= UpdateLaser;

            StarSystem.OnDropDownStar -= UpdateLaser;
            MirrorSystem.OnDropDownMirror -= UpdateLaser;

            UpdatePosition -= OnUpdatePosition;
            UpdateLaser -= UpdateLaserProcess;
        }

        private void Start()
        {
            IsOnGrid = false;
        }

        private void Update()
        {
            // Recomputed every frame from the parent's row type, so between frames they describe
            // the parent from the last frame.
            IsOnGrid = (transform.parent.TryGetComponent(out ObjectUIExtension actuallyRowExtension)) && actuallyRowExtension.ActuallyRowType == Drag___Drop_System.Type.GameGrid;
            IsOnInventory = (transform.parent.TryGetComponent(out ObjectUIExtension inventoryExtension)) && inventoryExtension.ActuallyRowType == Drag___Drop_System.Type.Backpack;
            IsOnShop = (transform.parent.TryGetComponent(out ObjectUIExtension shopExtension)) && shopExtension.ActuallyRowType == Drag___Drop_System.Type.Shop;
        }

        private void InitializeProperties()
        {
            lineRenderer = GetComponent<LineRenderer>();

            transform.rotation = transform.parent.rotation;
            DegresDirection = transform.rotation.eulerAngles.z;

            StartPosition = transform.position;
        }

        private void OnUpdatePosition(Vector2 position)
        {
            transform.position = position;
            StartPosition = position;

            transform.rotation = transform.parent.rotation;
            DegresDirection = transform.rotation.eulerAngles.z;
        }

        private void UpdateLaserProcess()
        {
            ClearLaser();
            // Off the grid the laser stays cleared, drawing nothing and lighting no stars.
            if (!IsOnGrid)
            {
                return;
            }

            AddLaserPoint(StartPosition);

            // 90 degrees gives the direction (0, 1).
            float x = Mathf.Cos(Mathf.Deg2Rad * DegresDirection);
            float y = Mathf.Sin(Mathf.Deg2Rad * DegresDirection);
            Vector2 direction = new Vector2(x, y);

            OnUpdateLaser(StartPosition, direction, laserDistance);
        }

        private void OnUpdateLaser(Vector3 _startPos, Vector2 direction, float _laserDistance)
        {
            // endPosition starts at the full range, so a leg that meets no stop or mirror runs its
            // whole distance.
            Ray ray = new Ray(_startPos, direction);
            Vector2 endPosition = ray.GetPoint(_laserDistance);

            // Physics2D returns hits ordered by distance. The buffer keeps at most 100, and any
            // further hits are dropped.
            RaycastHit2D[] raycastHit2DList = new RaycastHit2D[100];
            int numHits = Physics2D.RaycastNonAlloc(ray.origin, ray.direction, raycastHit2DList, _laserDistance);

            MirrorSystem mirror = null;

            bool isReflectiveRay = false;
            RaycastHit2D newHit = default;

            for (int i = 0; i < numHits; i++)
            {
                // Stars do not block: a star is lit and the scan goes on. Stars past the first
                // stop or mirror are never reached, because the loop breaks there.
                if (raycastHit2DList[i].collider.TryGetComponent(out StarSystem starSystem))
                {
                    OnHitStar(starSystem);

                    continue;
                }

                if (raycastHit2DList[i].collider.TryGetComponent(out NonReflectiveObject nonReflectiveObject))
                {
                    // On the first leg only the start point exists, so the beam passes through
                    // this laser's own non-reflective children. On reflected legs those children
                    // stop it like any other blocker.
                    if ((nonReflectiveObject.transform.parent == transform && lineRenderer.positionCount > 1) ||
                        (nonReflectiveObject.transform.parent != transform && lineRenderer.positionCount >= 1))
                    {
                        newHit = raycastHit2DList[i];
                        endPosition = newHit.point;

                        break;
                    }
                }

                // The mirror just bounced from is skipped, because the reflected leg starts on its
                // surface. After the loop, the out variable can hold a skipped mirror, which is
                // why it is used only when isReflectiveRay is set.
                if (raycastHit2DList[i].collider.TryGetComponent(out mirror))
                {
                    if ((mirrors.Count > 0 && mirrors[mirrors.Count - 1] != mirror) || mirrors.Count <= 0)
                    {
                        newHit = raycastHit2DList[i];
                        mirror = newHit.collider.GetComponent<MirrorSystem>();
                        endPosition = newHit.point;

                        isReflectiveRay = true;

                        break;
                    }
                }
            }


            List<LaserSegment> colorEffectSegments = new List<LaserSegment>();
            for (int i = 0; i < numHits; i++)
            {
                // Only what lies before the leg's end, the stop or mirror found above, is crossed.
                if (raycastHit2DList[i].collider == newHit.collider) { break; }
                // When nothing stopped the leg, newHit keeps a null collider, so every hit is
                // checked. This laser's own segments are its children and never tint it.
                if (raycastHit2DList[i].collider.TryGetComponent(out LaserSegment laserSegment) && laserSegment.transform.parent.gameObject != gameObject)
                {
                    colorEffectSegments.Add(laserSegment);
                }
            }

            // If the laser is red, crossing a blue segment gives (0.5, 0, 0.5), and then crossing
            // a green one gives (0.25, 0.5, 0.25). With no segments crossed, the leg stays red.
            Color color = lineRenderer.material.color;

            foreach (LaserSegment laserSegment in colorEffectSegments)
            {
                // Each crossed segment blends in its own laser's color, not its blended one, so the
                // beams do not feed back into each other. Halving with each segment makes later
                // segments weigh more: after two, the first holds a quarter and the second half.
                color = Color.Lerp(color, laserSegment.transform.parent.GetComponent<LineRenderer>().material.color, 0.5f);
                color.a = 1f;
            }

            AddLaserPoint(endPosition);
            AddLaserSegment(_startPos, endPosition, color);

            if (isReflectiveRay)
            {
                OnHitMirror(mirror);

                // The remaining range is the range minus this leg's length: a range of 10 with a
                // 4-unit leg leaves 6 for the next leg.
                int lastIndex = savedPoints.Count - 1;
                Vector2 position2 = savedPoints[lastIndex];
                Vector2 position1 = savedPoints[lastIndex - 1];
                float distance = _laserDistance - Vector2.Distance(position1, position2);

                // StartCoroutine runs the reflection at once up to its yield break, so the whole
                // beam is built before this call returns.
                StartCoroutine(UpdateLaserReflection(distance, newHit));
            }
        }

        private IEnumerator UpdateLaserReflection(float remainingLaseDistance, RaycastHit2D hit)
        {
            int lastIndex = savedPoints.Count - 1;
            Vector2 position2 = savedPoints[lastIndex];
            Vector2 position1 = savedPoints[lastIndex - 1];
            // The next direction mirrors the incoming leg, from the second-last point to the last,
            // across the surface normal.
            Vector2 direction = Vector2.Reflect(position2 - position1, hit.normal);

            OnUpdateLaser(position2, direction, remainingLaseDistance);

            yield break;
        }

        /// <summary>
        /// Uses savedPoints.Count as the position index, so this works only while the list and the
        /// LineRenderer hold the same number of points.
        /// </summary>
        private void AddLaserPoint(Vector2 position)
        {
            lineRenderer.positionCount += 1;
            lineRenderer.SetPosition(savedPoints.Count, position);
            savedPoints.Add(position);
        }

        /// <summary>
        /// Each drawn leg is a segment with a collider along it, drawn in the blended color, so
        /// other lasers' beams that cross it take its color.
        /// </summary>
        private void AddLaserSegment(Vector2 start, Vector2 end, Color color)
        {
            // Made at the world origin, so the collider's points are world positions.
            GameObject segmentObject = new GameObject("LaserSegment", typeof(MeshRenderer), typeof(EdgeCollider2D));
            // SetParent keeps the world pose, so the segment stays at the origin, unrotated, under
            // a rotated laser. Crossing beams use this parent link to find this laser's colour.
            segmentObject.transform.SetParent(transform);
            segmentObject.GetComponent<EdgeCollider2D>().points = new Vector2[] { start, end };

            LaserSegment segment = segmentObject.AddComponent<LaserSegment>();
            segment.ApplyColor(color, lineRenderer.material);
            segments.Add(segment);
        }

        private void RemoveAllSegments()
        {
            foreach (LaserSegment segment in segments)
            {
                // Destroyed segments compare equal to null and are skipped. Destroy removes the
                // remaining ones only at the end of the frame.
                if (segment != null)
                {
                    Destroy(segment.gameObject);
                }
            }
            segments.Clear();
        }

        /// <summary>
        /// Rebuilds the points without the one at index, reading the positions back from the
        /// LineRenderer. An index of -1, which FindIndex gives for a missing point, keeps every
        /// point.
        /// </summary>
        private void RemovePoint(int index)
        {
            List<Vector2> newSavedPoints = new List<Vector2>();

            for (int i = 0; i < savedPoints.Count; i++)
            {
                if (i != index)
                {
                    Vector3 v = lineRenderer.GetPosition(i);
                    newSavedPoints.Add(v);
                }
            }

            RemoveAllPoints();

            for (int i = 0; i < newSavedPoints.Count; i++)
            {
                AddLaserPoint(newSavedPoints[i]);
            }
        }

        private void RemovePoint(Vector2 point)
        {
            RemovePoint(savedPoints.FindIndex(value => value == point));
        }

        private void RemoveAllPoints()
        {
            savedPoints.Clear();
            lineRenderer.positionCount = 0;
        }

        private void RemoveAllMirrors()
        {
            mirrors.Clear();
        }

        private void RemoveAllStars()
        {
            for (int i = 0; i < stars.Count; i++)
            {
                // A star destroyed since it was lit is released too, so its reward is taken back.
                // The stars are released with this laser's color, the one OnHitStar sent.
                Color color = lineRenderer.material.color;
                stars[i].OnStopHitStar(color);
            }
            stars.Clear();
        }

        private void OnHitMirror(MirrorSystem mirror)
        {
            mirrors.Add(mirror);
        }

        private void OnHitStar(StarSystem star)
        {
            Color color = lineRenderer.material.color;

            star.OnHitStar(color);
            stars.Add(star);
        }

        private void ClearLaser()
        {
            RemoveAllPoints();
            RemoveAllSegments();
            RemoveAllMirrors();
            RemoveAllStars();
        }

        private void DropDownHandler()
        {
            StartCoroutine(OnDropDownLaserDelayed());
        }

        /// <summary>
        /// Every laser subscribes to OnDropDownLaser, so this one drop makes all lasers rebuild
        /// once the frame has ended and the next fixed update has run.
        /// </summary>
        private IEnumerator OnDropDownLaserDelayed()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();

            OnDropDownLaser?.Invoke();
        }

        private void PickUpHandler()
        {
            OnPickUpLaser?.Invoke(transform.parent.GetComponent<ObjectUIExtension>());
        }

        private void SaveLaserData()
        {
            if (!IsOnGrid && !IsOnInventory && !IsOnShop)
            {
                return;
            }

            Transform pickerTransform = transform.parent;

            Transform pickerParent = pickerTransform.parent;

            // The slot key is the sibling index of the picker's parent and the sibling index of
            // that parent's parent.
            Vector2Int indexID = new Vector2Int(pickerParent.GetSiblingIndex(), pickerParent.parent.GetSiblingIndex());

            Vector3 position = pickerTransform.position;

            Vector3 direction = pickerTransform.rotation.eulerAngles;

            Color color = lineRenderer.material.color;

            bool EditableObject = pickerTransform.GetComponent<ObjectUIExtension>().EditableObject;

            SaveData?.Invoke(indexID, position, direction, color, EditableObject, IsOnGrid, IsOnInventory, IsOnShop);

            // Remembered so that the next pickup removes the entry under the slot it was saved in.
            LastPosition = indexID;
        }

        private void RemoveLaserData()
        {
            // Uses the flags from the last frame, which still describe where the laser was saved.
            if (!IsOnGrid && !IsOnInventory && !IsOnShop)
            {
                return;
            }

            RemoveData?.Invoke(LastPosition, IsOnGrid, IsOnInventory, IsOnShop);
        }
    }
}
