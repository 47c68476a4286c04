/*
 * Adds nothing to MissionListItem; it is a separate component type with the same behaviour.
 */
using UnityEngine;

public class MissionEventListItem : MissionListItem
{
   
}
