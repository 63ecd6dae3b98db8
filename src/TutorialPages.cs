/*
 * Declares a MonoBehaviour with no members, so attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts
{
    public class TutorialPages : MonoBehaviour
    {

    }
}
