/*
 * Forwards a bool, such as a toggle's value, to the Animator parameter named booleanName.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HeathenEngineering.UX.Samples
{
    public class ToggleSetAnimatorBoolean : MonoBehaviour
    {
        public Animator animator;
        public string booleanName;

        public void SetBoolean(bool value)
        {
            animator.SetBool(booleanName, value);
        }
    }
}
