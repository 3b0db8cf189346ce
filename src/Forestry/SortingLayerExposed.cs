/*
 * An empty component with no fields or behaviour of its own.
 */
namespace Forestry
{
    using UnityEngine;

    public class SortingLayerExposed : MonoBehaviour
    {

    }
}
