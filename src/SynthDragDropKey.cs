/*
 * Empty subclass of UIDragDropItem that adds no behaviour.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class SynthDragDropKey : UIDragDropItem
    {
    }
}
