/*
 * Declares a plain class with no members, holding no state or behaviour.
 */
using UnityEngine;

namespace Scrpts.UI
{
    public class LaserColorUtility
    {

    }
}
