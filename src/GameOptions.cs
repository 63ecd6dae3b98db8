/*
 * Tracks the last object picked up through the star, mirror and laser pickup events and applies
 * rotation and deletion to it, alongside level-point changes and leaving the scene. Rotations turn
 * the object about z, round the angle and relabel the pressed button, and the custom button steps
 * through an alternating sequence of amounts kept in LastRotations. Deletion destroys the object
 * and, at the end of the frame, raises the drop event for the kind of renderer it carried.
 */
using Scrpts.Game_Level;
using Scrpts.UI.Drag___Drop_System;
using Scrpts.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Scrpts
{
    public class GameOptions : MonoBehaviour
    {
        [Header("UI Properties")]
        [SerializeField] private Button LeaveButton;
        [SerializeField] private GameObject[] RotationButtons;

        [SerializeField] private ObjectUIExtension lastObjectSelected;

        // Custom Rotation
        private List<double> LastRotations;

        private void Awake()
        {
            // These events are static, so the same handlers are removed in OnDestroy; otherwise a
            // destroyed instance would stay subscribed.
            StarSystem.OnPickUpStar += OnObjectSelected;
            MirrorSystem.OnPickUpMirror += OnObjectSelected;
            LaserSystem.OnPickUpLaser += OnObjectSelected;
            // Seeds the custom rotation sequence with two equal steps; the first custom press then
            // yields 9.2 and the sequence alternates pairs, as in 9.2, 9.2, 13.3, 13.3, 9.2...
            LastRotations = new List<double> { 13.3, 13.3 };
        }

        private void OnDestroy()
        {
            StarSystem.OnPickUpStar -= OnObjectSelected;
            MirrorSystem.OnPickUpMirror -= OnObjectSelected;
            LaserSystem.OnPickUpLaser -= OnObjectSelected;
        }

        private void OnObjectSelected(ObjectUIExtension objectUIExtension)
        {
            lastObjectSelected = objectUIExtension;
        }

        // ROTATION
        private void UpdateRotationText(GameObject button, double degrees)
        {
            if (button == null)
            {
                return;
            }

            TMP_Text textMeshPro = button.transform.GetChild(0).GetComponent<TMP_Text>();
            textMeshPro.text = string.Format("{0}", degrees);
        }

        private void ChangeObjectRotation(int direction, double degrees, GameObject button)
        {
            if (lastObjectSelected == null)
            {
                return;
            }

            // A non-editable object is blocked only while the scene at build index 1 is active; in
            // any other scene it turns like the rest.
            if (!lastObjectSelected.EditableObject)
            {
                if (SceneManager.GetActiveScene().buildIndex == 1)
                {
                    return;
                }
            }

            Vector3 objectEulerAngles = lastObjectSelected.transform.rotation.eulerAngles;
            objectEulerAngles.z += direction * (float)degrees;

            // Rounds to two decimals, halves away from zero, so repeated float sums stay at
            // two-decimal values such as 99.2 after 90 + 9.2.
            objectEulerAngles.z = (float)Math.Round(objectEulerAngles.z, 2, MidpointRounding.AwayFromZero);

            lastObjectSelected.transform.rotation = Quaternion.Euler(objectEulerAngles);

            // For a custom amount the label shows the next step rather than the one just applied,
            // computed on a copy so LastRotations does not advance. After the first press the list
            // is {13.3, 9.2} and the copy yields 9.2; the 45 and 22.5 buttons keep their fixed
            // labels.
            if (degrees != 45 && degrees != 22.5)
            {
                List<double> lastRotations = new List<double>(LastRotations);
                degrees = CalculateNextCustomDegree(ref lastRotations);
            }

            UpdateRotationText(button, degrees);
            // The rotated object then goes through its own pointer-up handler with no event data.
            lastObjectSelected.OnPointerUp(null);
        }

        public void RotateObject_45(int direction)
        {
            // CHECK IF STAR
            if (lastObjectSelected == null || lastObjectSelected.TryGetComponent<StarRenderer>(out _))
            {
                return;
            }

            // RotationButtons is indexed by step: 0 for 45 degrees, 1 for 22.5 and 2 for the
            // custom amount.
            ChangeObjectRotation(direction, 45, RotationButtons[0]);
        }

        public void RotateObject_225(int direction)
        {
            // CHECK IF STAR
            if (lastObjectSelected == null || lastObjectSelected.TryGetComponent<StarRenderer>(out _))
            {
                return;
            }

            ChangeObjectRotation(direction, 22.5, RotationButtons[1]);
        }

        /// <summary>
        /// Returns the next custom step from the last two and shifts the window. After two equal
        /// entries it switches between 13.3 and 9.2, and after two different ones it repeats the
        /// newer. Each of these drops one entry and appends one, keeping two; if the equal pair is
        /// neither step, the list stays and 0 is returned.
        /// </summary>
        private static double CalculateNextCustomDegree(ref List<double> lastRotations)
        {
            double degree_1 = 13.3;
            double degree_2 = 9.2;
            double nextDegree = 0;

            if (lastRotations.Count < 2)
            {
                nextDegree = lastRotations[0];
                lastRotations.Add(nextDegree);
                return nextDegree;
            }

            if (lastRotations[1] == lastRotations[0])
            {
                if (lastRotations[1] == degree_1)
                {
                    nextDegree = degree_2;
                    lastRotations.RemoveAt(0);
                    lastRotations.Add(nextDegree);
                }
                else if (lastRotations[1] == degree_2)
                {
                    nextDegree = degree_1;
                    lastRotations.RemoveAt(0);
                    lastRotations.Add(nextDegree);
                }
            }
            else
            {
                nextDegree = lastRotations[1];
                lastRotations.RemoveAt(0);
                lastRotations.Add(nextDegree);
            }

            return nextDegree;
        }

        public void RotateObject_Custom(int direction)
        {
            // CHECK IF STAR
            if (lastObjectSelected == null || lastObjectSelected.TryGetComponent<StarRenderer>(out _))
            {
                return;
            }

            // Unlike the preview in ChangeObjectRotation, this advances the stored sequence
            // itself.
            double nextDegree = CalculateNextCustomDegree(ref LastRotations);

            ChangeObjectRotation(direction, nextDegree, RotationButtons[2]);
        }

        public void DeleteObject()
        {
            if (lastObjectSelected == null)
            {
                return;
            }

            ObjectType destroyedObjectType = ObjectType.None;

            // Checked laser, then mirror, then star, so the first renderer found decides; with
            // none the type stays None and no drop event follows.
            if (lastObjectSelected.TryGetComponent<LaserRenderer>(out _))
            {
                destroyedObjectType = ObjectType.Laser;
            }
            else if (lastObjectSelected.TryGetComponent<MirrorRenderer>(out _))
            {
                destroyedObjectType = ObjectType.Mirror;
            }
            else if (lastObjectSelected.TryGetComponent<StarRenderer>(out _))
            {
                destroyedObjectType = ObjectType.Star;
            }

            // StartCoroutine runs the coroutine up to its first yield at once, so the selection is
            // already cleared when this returns.
            StartCoroutine(InitDeleteObject(destroyedObjectType));
        }

        private IEnumerator InitDeleteObject(ObjectType type)
        {
            lastObjectSelected.OnPointerDown(null);
            Destroy(lastObjectSelected.gameObject);
            lastObjectSelected = null;

            // Destroy takes effect only after the current frame's updates, so waiting for the
            // frame's end lets the drop event run with the object already gone.
            yield return new WaitForEndOfFrame();

            if (type == ObjectType.Mirror)
            {
                MirrorSystem.OnDropDownMirror_Invoke();
            }
            else if (type == ObjectType.Laser)
            {
                LaserSystem.OnDropDownLaser_Invoke();
            }
            else if (type == ObjectType.Star)
            {
                StarSystem.OnDropDownStar_Invoke();
            }
        }

        public void ChangeRequiredPointsValue(int value)
        {
            // Refuses any change that would leave level 0's requirement at zero or below; at 1, a
            // value of -1 is ignored.
            if (GameLevel.GetPointsRequiredToUnlock(0) + value <= 0)
            {
                return;
            }
            GameLevel.ChangePointsRequiredToUnlock(value, 0);
        }
        public void ChangeStarValue(StarType type, int value)
        {
            GameLevel.ChangeStarPointsReward(type, value);
        }
        public void Leave()
        {
            SceneManager.LoadScene(0);
        }
    }
}
